/*
 * On tap, sends CloseSlider by message to the target window.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_SliderClose : MonoBehaviour {
		
		public GUI_Window Target;
		
		void OnTap(){
			Target.SendMessage("CloseSlider");
		}
	}
}
