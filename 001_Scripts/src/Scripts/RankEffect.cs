/*
 * Animates a result rank sprite in two phases: Apear drives scale and the shader's _Alpha from
 * curves, then Kirarin drives _Height, after which top ranks start the kirakira particles.
 * PlayRankEffect picks a per-rank Kirarin duration and _Width, and InitOver hides and resets the
 * effect.
 */
using UnityEngine;

namespace draranor
{
	public class RankEffect : MonoBehaviour {
		public AnimationCurve kirarinCurve;
		public float kirarinTime;
		public float kirarinSpeed;
		private Material mat;
		private float timer;

		public AnimationCurve apearScaleCurve;
		public AnimationCurve apearAlphaCurve;
		public float apearTime;
		public float apearSpeed;

		private SpriteRenderer spRender;
		private eRankState state;
		private float width;
		
		float defaultKirarinTime;

		public ParticleSystem kirakira;
		RESULTRANK rank;

		void Start(){
			// renderer.material gives this renderer its own material instance, so the shader
			// values set here affect only this sprite.
			mat = renderer.material;

			timer = 0.0f;
			state = eRankState.Wait;

			// The inspector value of kirarinTime is kept as the default that each play restores
			// before rank overrides.
			defaultKirarinTime = kirarinTime;
			spRender = GetComponent<SpriteRenderer>();
			GetComponent<SpriteRenderer>().enabled = false;			//	最初見えなくしておく
		}

		void Update(){
			switch(state){
			case eRankState.Wait:
				Wait();
				break;

			case eRankState.Apear:
				Apear();
				break;

			case eRankState.Kirarin:
				Kirarin();
				break;

			default:
				break;
			}
		}

		// 再生
		public void PlayRankEffect(RESULTRANK rank){
			state = eRankState.Apear;
			Sound.SE.PlayByOrder(SoundData.SE.fx_good_rank_in_w_a_01,transform.position);
			spRender.enabled = true;	//	仕上げに見えるようにしておく
			timer = 0.0f;
			width = 0.0f;
			kirarinTime = defaultKirarinTime;

			// Overrides: S uses 0.6 s; B uses 0.5 s with width 0; C uses 0.6 s with width -0.17; D
			// keeps the default time with width -0.34. Other ranks keep the default time and width
			// 0.
			if(rank == RESULTRANK.S){
				kirarinTime = 0.6f;
			}

			if(rank == RESULTRANK.B){
				width = 0.0f;
				kirarinTime = 0.5f;
			}

			if(rank == RESULTRANK.C){
				width = -0.17f;
				kirarinTime = 0.6f;
			}

			if(rank == RESULTRANK.D){
				width = -0.34f;
			}

			// The stored rank is read when Kirarin finishes to decide on sparkles.
			this.rank = rank;
			mat.SetFloat("_Width", width);
		}

		/// <summary>
		/// Resets for a new result: hides the sprite, stops the sparkles and zeroes _Alpha, leaving
		/// _Width and _Height as last set.
		/// </summary>
		public void InitOver(){
			timer = 0.0f;
			state = eRankState.Wait;
			spRender.enabled = false;
			kirakira.Stop();
			mat.SetFloat("_Alpha", 0.0f);
		}

		// 待機
		private void Wait(){

		}

		private void Apear(){
			timer += Time.deltaTime;
			// Scale is apearSpeed times the curve at normalized time; when the phase ends, scale
			// snaps to exactly one whatever the curve's end value.
			transform.localScale = Vector3.one * apearSpeed * apearScaleCurve.Evaluate(timer / apearTime);
			float val = apearAlphaCurve.Evaluate(timer / apearTime);
			mat.SetFloat("_Alpha", val);
			
			if(timer >= apearTime){
				transform.localScale = Vector3.one;
				state = eRankState.Kirarin;
				timer = 0.0f;
			}
		}

		// kirarin
		private void Kirarin(){
			timer += Time.deltaTime;
			
			
			
			// _Height is kirarinSpeed times the curve at normalized time; for example, speed 2
			// with a curve value of 0.5 gives 1.
			mat.SetFloat("_Height",kirarinSpeed *  kirarinCurve.Evaluate(timer / kirarinTime));
			
			if(timer >= kirarinTime){
				// Only S, SS and SSS play the sparkle particles; InitOver stops them.
				if(rank == RESULTRANK.S
				   || rank == RESULTRANK.SS
				   || rank == RESULTRANK.SSS){
					kirakira.Play();
				}
				
				state = eRankState.Wait;
				timer = 0.0f;
			}
		}


	}
}
