/*
 * On tap, asks the assigned pause-contents controller to show the configured content.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_ChangeContents : MonoBehaviour {
		public ePAUSECONTENTS content;
		public PauseContetsController PCC;

		void OnTap(){
			PCC.ChangeContent(content);
		}
	}
}
