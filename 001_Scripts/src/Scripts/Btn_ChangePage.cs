/*
 * On tap, sends PageUP or PageDown by message to the target object, chosen by the button type; any
 * other type does nothing.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_ChangePage : MonoBehaviour {
		[SerializeField] ePAGEBUTTON type;
		[SerializeField] GameObject target;

		void OnTap(){
			switch(type){
			case ePAGEBUTTON.NEXT:
				target.SendMessage("PageUP");	//	ターゲットのPageUPを呼ぶ
				break;

			case ePAGEBUTTON.BACK:
				target.SendMessage("PageDown");	//	ターゲットのPageDownを呼ぶ

				break;
			}
		}
	}
}
