/*
 * Starts the first NormaEffect in animArray at once and the second after waitTime seconds, counted
 * in Update; animArray needs at least two entries with NormaEffect components.
 */
using UnityEngine;

namespace draranor
{
	public class NormaEffectManager : MonoBehaviour {
			
		public GameObject[] animArray;
		public float waitTime; // 二つ目のアニメーションが開始されるまでの時間

		private float timer;
		private bool isStartSecondAnim;

		void Start(){

		}

		void Update(){
			if(isStartSecondAnim){
				timer += Time.deltaTime;
				if(timer > waitTime){
					animArray[1].SetActive(true);
					animArray[1].GetComponent<NormaEffect>().StartAnim();
					// Clearing the flag makes the second effect start once per StartEffect.
					isStartSecondAnim = false;
					timer = 0.0f;
				}
			}
		}

		// エフェクト発動
		public void StartEffect(){
			timer = 0.0f;
			isStartSecondAnim = true;
			animArray[0].SetActive(true);
			animArray[0].GetComponent<NormaEffect>().StartAnim();
		}
	}
}
