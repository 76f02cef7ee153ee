/*
 * Returns to the title once for each time this button is enabled. It passes the game manager a
 * BPM125 sync wait time and the names of whichever intro BGM loops are playing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace draranor
{
	public class Btn_Title_True : MonoBehaviour {
		bool isTap;

		void OnTap(){
			if(submit.PopupWindow.Instance){
				if( submit.PopupWindow.Instance.IsPopupWindow() ){
					return;
				}else{		//	Windowがすでに立ち上がってしまっている
					submit.PopupWindow.Instance.StopPopupWindow();
				}
			}

			//	2度押し防止
			if(isTap) return;

			
			// When neither loop is playing, syncTime stays 0 and the list stays empty; when both
			// play, both names are kept but the second loop's wait time wins.
			float syncTime = 0;
			List<string> bgmName = new List<string>();
			if(Sound.BGM.IsPlaying(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus)){
				syncTime = Sound.BGM.GetSyncWaitTime(BPM.BPM125,SoundData.BGM.m01_stage_electro_crush_intro_loop_sus);
				bgmName.Add(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus);
			}

			if(Sound.BGM.IsPlaying(SoundData.BGM.m01_stage_electro_intro_loop_sus)){
				syncTime = Sound.BGM.GetSyncWaitTime(BPM.BPM125,SoundData.BGM.m01_stage_electro_intro_loop_sus);
				bgmName.Add(SoundData.BGM.m01_stage_electro_intro_loop_sus);
			}

			// The coroutine runs on this button, so disabling or destroying it stops GoTitle.
			StartCoroutine(MonoSingleton<GameManager>.instance.GoTitle(syncTime,bgmName));
			isTap = true;
		}

		void OnEnable(){
			isTap = false;
		}
	}
}
