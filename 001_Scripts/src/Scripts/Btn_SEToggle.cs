/*
 * On tap, sets sound effects enabled to the inverse of the serialized Mute flag.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_SEToggle : MonoBehaviour {
		
		[SerializeField] OptionControler opt;
		[SerializeField] bool	Mute;
		
		public void OnTap(){
			opt.SetSEEnable(!Mute);
		}
	}
}
