/*
 * Plays one scale, rotation and color-shift animation on a sprite after StartAnim, then returns to
 * Wait and deactivates itself. Start caches the renderer, resets the color and timer, and hides
 * the object; NormaEffectManager activates it and calls StartAnim.
 */
using UnityEngine;

namespace draranor
{
	public class NormaEffect : MonoBehaviour {

		public eNormaEffectState state; // 現在の状態
		public GameObject nextAnim; // 次実行するアニメーション
		public AnimationCurve animCurveScale; // 拡大縮小用アニメーションカーブ
		public AnimationCurve animCurveRotation; // 回転用アニメーションカーブ
		public Color firstColor;
		public Color lastColor;
		public float animTime; // アニメーションにかかる時間

		private Vector3 colorDelta;
		
		private float timer; // 時間計測用
		private SpriteRenderer spRender;

		void Start(){
			spRender = this.GetComponent<SpriteRenderer>();
			state = eNormaEffectState.Wait;
			Init();
			gameObject.SetActive(false);
		}

		void Update(){
			switch(state){
			case eNormaEffectState.Wait:
				Wait();
				break;

			case eNormaEffectState.Anim:
				Anim();
				break;

			default:
				break;
			}
		}

		// 初期化
		private void Init(){
			spRender.color = firstColor;
			timer = 0.0f;
		}

		// 待機
		private void Wait(){
			// NormaEffectManagerが起動させるまで止まってます
		}

		// アニメーション
		private void Anim(){
			timer += Time.deltaTime;
			// Scale is the curve value times 6 and rotation is the curve value times 120 degrees
			// about Z; both curves are sampled at raw seconds, not normalized time.
			transform.localScale = animCurveScale.Evaluate(timer) * Vector3.one * 6.0f;
			transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, animCurveRotation.Evaluate(timer) * 120.0f));

			// Each frame adds (last - first) times deltaTime over animTime to each channel; for
			// example, red from 0 to 1 with animTime 2 s at 0.5 s frames adds 2 over (2 × 2),
			// which is 0.25 per frame.
			float deltaR = (lastColor.r - firstColor.r) / (animTime * (1 / Time.deltaTime));
			float deltaG = (lastColor.g - firstColor.g) / (animTime * (1 / Time.deltaTime));
			float deltaB = (lastColor.b - firstColor.b) / (animTime * (1 / Time.deltaTime));
			colorDelta = new Vector3(deltaR, deltaG, deltaB);

			Color tempColor = spRender.color;
			tempColor.r += colorDelta.x;
			tempColor.g += colorDelta.y;
			tempColor.b += colorDelta.z;
			spRender.color = tempColor;

			// Deactivating the object stops Update until something activates it again.
			if(timer > animTime){
				state = eNormaEffectState.Wait;
				gameObject.SetActive(false);
			}
		}
		
		// アニメーション開始
		public void StartAnim(){
			// Init restores firstColor and zeroes timer, so a restart in mid-animation begins
			// fresh.
			Init();
			state = eNormaEffectState.Anim;
		}

		// アニメーション終了
		public void EndAnim(){

		}

		// 次のアニメーション開始
		public void NextAnim(){
			if(nextAnim != null){

			}
		}
	}
}
