/*
 * On tap, closes a window and unlocks the game GUI buttons that dialog-opening buttons such as
 * BtnTitle lock.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_DialogClose : MonoBehaviour {
			
		public void OnTap(){
			MonoSingleton<WindowManager>.instance.CloseWindow();		//	ウィンドウを閉じる
			MonoSingleton<GameGUIController>.instance.ButtonUnLock();	//	ボタンのロックを解除する
		}
	}
}
