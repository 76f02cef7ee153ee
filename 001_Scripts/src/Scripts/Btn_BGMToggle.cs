/*
 * On tap, sets BGM enabled to the inverse of the serialized Mute flag.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_BGMToggle : MonoBehaviour {

		[SerializeField] OptionControler opt;
		[SerializeField] bool	Mute;
		
		public void OnTap(){
			opt.SetBGMEnable(!Mute);
		}
	}
}
