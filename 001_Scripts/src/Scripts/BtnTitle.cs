/*
 * On tap, opens the title dialog window and locks the game GUI buttons.
 */
using UnityEngine;

namespace draranor
{
	public class BtnTitle : MonoBehaviour {

		void OnTap(){
			MonoSingleton<WindowManager>.instance.LaunchWindow(eSCENES.TITLEDIALOG);
			MonoSingleton<GameGUIController>.instance.ButtonLock();
		}
	}
}
