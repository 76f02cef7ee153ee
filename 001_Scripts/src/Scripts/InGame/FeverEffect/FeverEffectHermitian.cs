/*
 * Flies a particle emitter along a cubic Hermite curve from a start point to an end point, then
 * hands over to the fever manager's UI effect. Init sets the colour, endpoints and tangents, and
 * StartHermitian arms the flight. Update then moves the object each frame until cnt exceeds time,
 * snaps it to the end point and calls InitOver. The path is drawn shifted left by offsetX on x.
 * NoDispFeverEffect and DispFeverEffect hide and restore live particles by saving and zeroing
 * their sizes.
 */
using UnityEngine;

namespace draranor
{
	public class FeverEffectHermitian : MonoBehaviour {
		public float time = 1.0f;
		public Vector2 firstVector = new Vector2(1, 1);
		public Vector2 lastVector = new Vector2(1, 1);
		public Vector2 lastPos;
		public bool isHermitian = false;
		public float speed;

		private const float offsetX = 1000.0f;

		private Vector2 firstPos;
		private float cnt = 0;
		private bool waitFlag;

		private float[] particleSizeArray;

		// Use this for initialization
		void Start () {
			GetComponent<ParticleSystem>().enableEmission = false;
			waitFlag= true;
		}

		/// <summary>
		/// The Vector3 arguments are stored in Vector2 fields, so their z is dropped; the position
		/// is set here without offsetX until Update runs.
		/// </summary>
		public void Init(Color color, Vector3 firstPos, Vector3 lastPos, Vector3 firstVector, Vector3 lastVector)
		{
			isHermitian = false;
			cnt = 0;

			GetComponent<ParticleSystem>().startColor = color;
			this.firstPos = firstPos;
			gameObject.transform.position = firstPos;
			this.lastPos = lastPos;
			this.firstVector = firstVector;
			this.lastVector = lastVector;
		}

		public void InitOver()
		{
			GetComponent<ParticleSystem>().enableEmission = false;
			FeverEffectManager.instance.playUIEffect();
		}

		public void ChangeColor(Color color)
		{
			ParticleSystem particle = GetComponent<ParticleSystem>();

			if (!particle)
			{
				return;
			}
			if(particle.startColor == color)
			{
				return;
			}

			particle.startColor = color;

			
			// Live particles keep their old colour unless rewritten, so they are copied out,
			// recoloured and written back.
			ParticleSystem.Particle[] par = new ParticleSystem.Particle[particle.maxParticles];
			int pLength = particle.GetParticles(par);
			
			for(int i=0; i<pLength; i++)
			{
				par[i].color = color;
			}
			
			particle.SetParticles(par, pLength);
		}
		
		// Update is called once per frame
		void Update () {
			if(isHermitian)
			{
				if(cnt > time)
				{
					isHermitian = false;
					gameObject.transform.position = new Vector3(lastPos.x-offsetX, lastPos.y, transform.position.z);
					InitOver();
					return;
				}
				// Emission stays off until cnt passes 0.016 s, so the jump from Init's un-offset
				// position onto the offset path leaves no particles.
				if(cnt > 0.016f && waitFlag)
				{
					GetComponent<ParticleSystem>().enableEmission = true;
					waitFlag = false;
				}
				Vector2 pos = hermitian(firstVector, lastVector);
				gameObject.transform.position = new Vector3(pos.x-offsetX, pos.y, transform.position.z);
			}
		}

		Vector2 hermitian(Vector2 v1, Vector2 v2)
		{
			v1 *= speed;
			v2 *= speed;
			
			//始点と終点と始点の制御点と終点の制御点を登録
			Vector2[] ten = {firstPos, v1, lastPos, v2};
			// Advancing cnt here means each call steps the flight forward by one frame's time.
			cnt += Time.deltaTime;
			//0～1に正規化した時間を求める
			float ratio = cnt / time;
			//時間 ^3,^2,^1を算出
			float[] t = new float[]{ratio*ratio*ratio, ratio*ratio, ratio*1};
			//始点と終点と始点の制御点と終点の制御点のx座標を登録
			float[] tenX = {ten[0].x, ten[1].x, ten[2].x, ten[3].x};
			//始点と終点と始点の制御点と終点の制御点のy座標を登録
			float[] tenY = {ten[0].y, ten[1].y, ten[2].y, ten[3].y};
			//エルミート補間を利用して現在座標を取得
			float X = (2*tenX[0] +  tenX[1] - 2*tenX[2] +   tenX[3])*t[0] + (-3*tenX[0] - 2*tenX[1] + 3*tenX[2] - tenX[3])*t[1] +          tenX[1]*t[2] +       tenX[0]*1;
			// Example at ratio 0.5: t is 0.125, 0.25, 0.5, giving 0.5*start + 0.125*v1 + 0.5*end -
			// 0.125*v2; ratio 0 yields the start point, ratio 1 the end point.
			float Y = (2*tenY[0] +  tenY[1] - 2*tenY[2] +   tenY[3])*t[0] + (-3*tenY[0] - 2*tenY[1] + 3*tenY[2] - tenY[3])*t[1] +          tenY[1]*t[2] +       tenY[0]*1;
			
			return new Vector2(X, Y);
		}
		
		public void StartHermitian()
		{
			waitFlag = true;
			isHermitian = true;
			cnt = 0;
		}

		public void NoDispFeverEffect()
		{
			ParticleSystem.Particle[] par = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];
			// Sizes are saved by index so DispFeverEffect can put them back.
			particleSizeArray = new float[GetComponent<ParticleSystem>().particleCount];
			int pLength = GetComponent<ParticleSystem>().GetParticles(par);
			
			for(int i=0; i<par.Length; i++)
			{
				particleSizeArray[i] = par[i].size;
				par[i].size = 0.0f;
			}
			
			GetComponent<ParticleSystem>().SetParticles(par, pLength);
		}
		
		public void DispFeverEffect()
		{
			if(particleSizeArray == null){return;}
			ParticleSystem.Particle[] par = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];
			int pLength = GetComponent<ParticleSystem>().GetParticles(par);
			for(int i=0; i<Mathf.Min(pLength, particleSizeArray.Length); i++)
			{
				par[i].size = particleSizeArray[i];
			}
			// Clearing the saved sizes makes a second call do nothing until the next hide.
			particleSizeArray=null;
			GetComponent<ParticleSystem>().SetParticles(par, pLength);
		}
	}
}
