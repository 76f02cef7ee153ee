/*
 * When GetExtraRelese allows it, plays the scroll animation forward or back according to the
 * current extra-stage flag, then flips that flag.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_SwitchExtra : MonoBehaviour {
		
		void OnTap(){
			if(!MonoSingleton<GameManager>.instance.GetExtraRelese()) return;
			if(MonoSingleton<GameManager>.instance.IsExtraStage){
				MonoSingleton<GameManager>.instance.ScrollCont.StartExtraAnimationBack();
			}else{
				MonoSingleton<GameManager>.instance.ScrollCont.StartExtraAnimation();
			}
			MonoSingleton<GameManager>.instance.IsExtraStage = !MonoSingleton<GameManager>.instance.IsExtraStage;
		}
	}
}
