/*
 * Shows a score number that moves from a rest position by an offset and fades in from transparent
 * over movetime, then hides itself. Reset starts it at a given position and scale with a score;
 * AnimEnd zeroes the display and deactivates the object.
 */
using UnityEngine;

namespace draranor
{
	public class ScoreEffect : MonoBehaviour {

		public bool	IsActive = false;

		[SerializeField] Transform			scoreObject;
		[SerializeField] NumberDisplay		scoreDisplay;

		[SerializeField] SpriteRenderer		scoreDisplayRend;
		[SerializeField] AnimationCurve		moveTimeCurve;			//	移動に掛ける時間を制御するAnimationCurve
		[SerializeField] AnimationCurve		moveColorTimeCurve;		//	数字の色を制御するAnimationCurve
		[SerializeField] float				movetime;				//	移動に掛ける時間
		[SerializeField] Vector3			movePosition;			//	移動位置
		[SerializeField] Vector3			defaultPosition;		//	ディフォルト位置
		[SerializeField] Color				moveNumColor;			//	数字の色

		Color	numberdefaultColor;									//	数字の色(ディフォルト)
		float timer = 0.0f;
		private int		dispscore;									//	表示するスコア

		public int scoreColorUpNum;

		void Start(){
			// Start turns the movePosition offset into an absolute target using the serialized
			// defaultPosition, which is not read from the transform here.
			movePosition += defaultPosition;
			// The fade runs from moveNumColor at alpha 0 to moveNumColor at its own alpha.
			numberdefaultColor = moveNumColor;
			numberdefaultColor.a = 0.0f;
		}

		void Update(){
			if(IsActive){
				if(timer < movetime){
					scoreObject.localPosition = Vector3.Lerp(defaultPosition,movePosition,moveTimeCurve.Evaluate(timer / movetime));
					scoreDisplayRend.color = Color.Lerp(numberdefaultColor,moveNumColor,moveColorTimeCurve.Evaluate(timer / movetime));
					timer += Time.deltaTime;
				}else{
					AnimEnd();
				}
			}
		}

		/// <summary>
		/// Reset does not clear timer, so a Reset during a running effect continues from the
		/// current timer.
		/// </summary>
		public void Reset(Vector3 pos,int Score,Vector3 scale){
			this.gameObject.SetActive(true);
			IsActive = true;
			scoreDisplay.SetDisp(Score);
			this.gameObject.transform.localPosition = pos;
			this.gameObject.transform.localScale = scale;
		}

		void AnimEnd(){
			IsActive = false;
			scoreDisplay.SetDisp(0);
			timer = 0.0f;
			this.gameObject.SetActive(false);
		}
	}
}
