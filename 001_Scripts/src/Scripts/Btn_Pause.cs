/*
 * Switches the GUI controller between pause and non-pause views; whenever the pause manager is not
 * paused, it then clears dragging, pauses, opens the pause window and tells the game manager.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_Pause : MonoBehaviour {
		
		public GameGUIController cont;
		public GUI_Window_Game slide;
		
		public void OnTap(){
			// From idle or help the pause view is shown; from pause-only the game leaves pause and
			// a window is closed.
			if(!cont.IsPause && !cont.IsHelp || cont.IsHelp){
				cont.IsHelp = false;
				cont.IsPause = true;
				cont.Init();

			}else if(cont.IsPause && !cont.IsHelp){
				cont.IsPause = false;
				cont.Init();
				MonoSingleton<GameManager>.instance.ExitPause();
				MonoSingleton<WindowManager>.instance.CloseWindow();
			}
			
			if(!MonoSingleton<PauseManager>.instance.GetPause()){
				MonoSingleton<PuzzleManager>.instance.InitDrag();
				MonoSingleton<PauseManager>.instance.Pause();
				MonoSingleton<WindowManager>.instance.LaunchWindow(eSCENES.PAUSE);
				MonoSingleton<GameManager>.instance.EnterPause();
			} //ポーズ画面の切り替え
		}
	}
}
