/*
 * Flips the help view on the GUI controller, then pauses and opens the pause window if the pause
 * manager is not already paused.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_Help : MonoBehaviour {

		public GUI_Window_Game slide;
		public GameGUIController cont;

		public void OnTap(){
			// Because && binds before ||, this runs when idle or when paused; the help-only state
			// takes the else branch, which also closes a window.
			if(!cont.IsPause && !cont.IsHelp || cont.IsPause){
				cont.IsPause = false;
				cont.IsHelp = !cont.IsHelp;
				cont.Init();
			}else if(!cont.IsPause && cont.IsHelp){
				cont.IsHelp = !cont.IsHelp;
				cont.Init();
				MonoSingleton<WindowManager>.instance.CloseWindow();
			}

			if(!MonoSingleton<PauseManager>.instance.GetPause()){
				MonoSingleton<PauseManager>.instance.Pause();
				MonoSingleton<WindowManager>.instance.LaunchWindow(eSCENES.PAUSE);
			} //ポーズ画面の切り替え
		}
	}
}
