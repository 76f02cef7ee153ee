/*
 * On tap, opens the configured window through the window manager, which falls back to the
 * singleton in Start when none is assigned.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_CreateWidow : MonoBehaviour {

		public eSCENES createwindow;	//	作成したいWindowのID
		public WindowManager windowmanager;
		
		void Start(){
			if(windowmanager == null){
				windowmanager = MonoSingleton<WindowManager>.instance;	//	初期化
			}
		}
		
		public void OnTap(){
			// When a popup instance exists and IsPopupWindow is true, the tap is ignored;
			// otherwise that popup is stopped before the window opens.
			if(submit.PopupWindow.Instance){
				if( submit.PopupWindow.Instance.IsPopupWindow() ){
					return;
				}else{		//	Windowがすでに立ち上がってしまっている
					submit.PopupWindow.Instance.StopPopupWindow();
				}
			}
			windowmanager.LaunchWindow(createwindow);	//	Windowを開く
		}
	}
}
