/*
 * Shows or hides one chain counter. Reset activates the object, writes the number through its
 * NumberDisplay, then moves and scales it; Hide only deactivates it.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// ドラッグ中のチェイン数の表示
	/// </summary>
	public class ChainEffect : MonoBehaviour {

		[SerializeField] NumberDisplay		chainDisplay;			//	チェイン数を表示するNumberDisplay

		// ドラッグ中のパズルの位置にチェイン数を表示
		public void Reset(Vector3 pos,int num,Vector3 scale){
			this.gameObject.SetActive(true);
			chainDisplay.SetDisp(num);
			this.gameObject.transform.localPosition = pos;
			this.gameObject.transform.localScale = scale;
		}

		public void Hide(){
			this.gameObject.SetActive(false);
		}
	}
}
