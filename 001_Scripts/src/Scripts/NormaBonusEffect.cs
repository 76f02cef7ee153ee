/*
 * Shows a bonus number that slides from its rest position by a fixed offset while its text sprites
 * fade in using the puzzle color for a given type. Reset activates it at a position and scale,
 * Update animates it over movetime, and EffectEnd zeroes the display and deactivates the object.
 */
using UnityEngine;

namespace draranor
{
	public class NormaBonusEffect : MonoBehaviour {

		public bool IsActive = false;

		[SerializeField] Transform NormaBonusObject;
		[SerializeField] NumberDisplay NormaBonusDisplay;
		[SerializeField] SpriteRenderer[] TextRend;
			
		[SerializeField] AnimationCurve moveTimeCurve;			//	移動に掛ける時間を制御するAnimationCurve
		[SerializeField] AnimationCurve moveColorTimeCurve;		//	数字の色を制御するAnimationCurve
		[SerializeField] float movetime;						//	移動に掛ける時間
		[SerializeField] Vector3 movePosition;					//	移動位置
		[SerializeField] Vector3 defaultPosition;				//	ディフォルト位置
		[SerializeField] Color[] textColor;						//	Textの色

		Color[] textDefaultColor;								//	Textの色(ディフォルト)
		float timer = 0.0f;
		private int setedtype;
		
		public int NormaBonusColorUpNum;

		void Awake(){
			// Awake turns movePosition from an offset into an absolute target; for example, rest
			// (0,1,0) plus offset (0,2,0) gives (0,3,0).
			defaultPosition = NormaBonusObject.localPosition;
			movePosition += defaultPosition;

			textDefaultColor = new Color[textColor.Length];
			for(int i = 0;i < textColor.Length;++i){
				textDefaultColor[i] = textColor[i];
				textDefaultColor[i].a = 0.0f;
			}

			// Text sprites start fully transparent, so nothing shows before the first animated
			// frame.
			foreach(SpriteRenderer rend in TextRend){
				rend.color = new Color(rend.color.r,rend.color.g,rend.color.b,0.0f);
			}
		}

		void Update(){
			if(IsActive){
				if(timer < movetime){
					// Curves are sampled at elapsed time over movetime, from 0 up to just under 1;
					// timer advances after sampling, so the first frame uses 0.
					NormaBonusObject.localPosition = Vector3.Lerp(defaultPosition,movePosition,moveTimeCurve.Evaluate(timer / movetime));
					foreach(SpriteRenderer rend in TextRend){
						// The color is fetched every frame for each sprite, so a palette change
						// during the effect is picked up.
						Color temp = MonoSingleton<PuzzleManager>.instance.GetColor(setedtype);
						rend.color = Color.Lerp(new Color(temp.r,temp.g,temp.b,0.0f),temp,moveColorTimeCurve.Evaluate(timer / movetime));
					}
					timer += Time.deltaTime;
				}else{
					// Once timer reaches movetime the effect ends at once, so the curves are never
					// sampled at exactly 1.
					EffectEnd();
				}
			}
		}

		/// <summary>
		/// Reset does not clear timer; a Reset during a running effect continues from the current
		/// timer.
		/// </summary>
		public void Reset(Vector3 pos,int NormaBonus,Vector3 scale,int type){
			this.gameObject.SetActive(true);
			setedtype = type;
			IsActive = true;
			NormaBonusDisplay.SetDisp(NormaBonus);
			this.gameObject.transform.localPosition = pos;
			this.gameObject.transform.localScale = scale;
		}

		public void EffectEnd(){
			IsActive = false;
			NormaBonusDisplay.SetDisp(0);
			timer = 0.0f;
			this.gameObject.SetActive(false);
		}
	}
}
