/*
 * On tap, opens the retry dialog window and locks the game GUI buttons.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_Restart : MonoBehaviour {
		
		void OnTap(){
			MonoSingleton<WindowManager>.instance.LaunchWindow(eSCENES.RETRYDIALOG);
			MonoSingleton<GameGUIController>.instance.ButtonLock();
		}
	}
}
