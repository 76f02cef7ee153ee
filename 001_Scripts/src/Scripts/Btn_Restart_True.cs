/*
 * Confirms a retry. Unless a popup blocks the tap, it resumes a paused game, closes every window,
 * unlocks the buttons and restarts through the game manager.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_Restart_True : MonoBehaviour {
		void OnTap(){
			if(submit.PopupWindow.Instance){
				if( submit.PopupWindow.Instance.IsPopupWindow() ){
					return;
				}else{		//	Windowがすでに立ち上がってしまっている
					submit.PopupWindow.Instance.StopPopupWindow();
				}
			}

			if(MonoSingleton<PauseManager>.instance.GetPause()){
				MonoSingleton<PauseManager>.instance.Resume();
			}

			MonoSingleton<WindowManager>.instance.CloseWindowAll();
			MonoSingleton<GameGUIController>.instance.ButtonUnLock();
			MonoSingleton<GameManager>.instance.Retray();
		}
	}
}
