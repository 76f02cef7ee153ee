/*
 * Starts the game once for each time this button is enabled: it sets the extra-stage flag if
 * configured, plays the start sound and runs GameReady.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_Start : MonoBehaviour {
		public bool IsNightMare;
		bool isTouch;

		void OnTap(){
			if(isTouch) return;
			if(IsNightMare){
				MonoSingleton<GameManager>.instance.IsExtraStage = true;
			}
			Sound.SE.Play(SoundData.SE.ui_telop_gamestart_w_d_01);
			// The coroutine runs on this button, so disabling or destroying it stops GameReady.
			StartCoroutine(MonoSingleton<GameManager>.instance.GameReady());
			isTouch = true;
		}

		void OnEnable(){
			isTouch = false;
		}
	}
}
