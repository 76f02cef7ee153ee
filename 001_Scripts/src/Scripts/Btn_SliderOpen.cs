/*
 * On tap, asks the title window to show the configured title content.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_SliderOpen : MonoBehaviour {
		public GUI_Window_Title Target;
		public eTITLECONTENTS content;
		
		void OnTap(){
			Target.ChangeContent(content);
		}
	}
}
