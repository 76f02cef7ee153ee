/*
 * Manages the fever visuals: a pool of ten laser effects created at start, a fever particle system
 * and an erase-effect object. createLaser starts the first idle laser on a path from the given
 * point to lastPosition, and StopEffect returns every laser to idle. The other methods switch
 * layers, visibility or color across the pool, or shrink live particles away. playUIEffect drives
 * the gauge and PuzzleManager to start fever.
 */
using UnityEngine;

namespace draranor
{
	public class FeverEffectManager :MonoSingleton<FeverEffectManager> {
		private const int maxEffectNum = 10;

		public GameObject laserBeam;
		public GameObject feverObject;
		private ParticleSystem fever;
		public GameObject feverEraseEffect;

		public Vector3 lastPosition = new Vector3(-260, 450,-1);

		private FeverEffectHermitian[] effect;
		public GameObject guage;

		void Start () {
			// The pool size is fixed, so at most ten lasers run at once.
			effect = new FeverEffectHermitian[maxEffectNum];
			// 大量粒子予め作成
			for (int i = 0; i < effect.Length; i++)
			{
				GameObject obj =
					(GameObject)Instantiate(laserBeam);
				obj.transform.parent = this.transform;
				effect[i] = obj.GetComponent<FeverEffectHermitian>();
			}

			fever = feverObject.GetComponent<ParticleSystem>();
			fever.Stop();
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void createFeverParticle()
		{
			feverObject.gameObject.SetActive (true);
			// Stopping before Play restarts the system from the beginning even if it is already
			// playing.
			fever.Stop();
			fever.Play();
		}

		public void createLaser(Color color, Vector3 firstPos)
		{
			Vector3 firstVector = Vector3.zero;
			Vector3 lastVector = Vector3.zero;
			
			firstVector = new Vector3(1.5f, -4);
			// The end tangent is the start tangent reversed: (1.5, -4) at the start and (-1.5, 4)
			// at the end.
			lastVector = firstVector*-1;
			
			for (int i = 0; i < effect.Length; i++)
			{
				// isHermitian marks a busy laser; if all ten are busy, no laser starts.
				if(!effect[i].isHermitian)
				{
					effect[i].Init (color, firstPos, lastPosition, firstVector, lastVector);
					effect[i].StartHermitian();
					break;
				}
			}
		}
		
		public void ChangeLaserColor(Color color)
		{
			// GetComponentsInChildren skips inactive children by default, and idle lasers are
			// skipped below, so only running lasers are recolored.
			FeverEffectHermitian[] effects = transform.GetComponentsInChildren<FeverEffectHermitian>();
			foreach(FeverEffectHermitian e in effects)
			{
				if(e.isHermitian == false){continue;}
				
				e.ChangeColor(color);
			}
		}
		
		public void StopEffect()
		{
			for (int i = 0; i < effect.Length; i++)
			{
				// Clearing isHermitian frees the slot for createLaser. Turning emission off stops
				// new particles but leaves live ones.
				effect[i].isHermitian = false;
				effect[i].GetComponent<ParticleSystem>().enableEmission = false;
			}
		}

		public void playUIEffect()
		{
			guage.GetComponent<FeverGuage> ().PlayEffect ();
			// Fever starts only when the gauge reports IsFever after PlayEffect, and ResetFever is
			// skipped when the fever level is 6.
			if (guage.GetComponent<FeverGuage> ().IsFever) 
			{
				PuzzleManager.instance.Fever ();
				if (PuzzleManager.instance.CurrentFeverLevel != 6) {
					PuzzleManager.instance.ResetFever();
				}
			}
		}

		public void SetEffectExtemdLayer(string layer)
		{
			feverObject.GetComponent<ParticleLayerSetter>().setLayerName(layer);
		}
		
		public void SetEffectLaserLayer(string layer, int order)
		{
			for(int i=0; i<effect.Length; i++)
			{
				effect[i].gameObject.GetComponent<ParticleLayerSetter>().setLayerName(layer);
				effect[i].gameObject.GetComponent<ParticleLayerSetter>().setLayerOrder(order);
			}
		}

		public void NoDispEffect()
		{
			for(int i=0; i<effect.Length; i++)
			{
				effect[i].NoDispFeverEffect();
			}
			feverEraseEffect.SetActive(false);
		}
		
		public void DispEffect()
		{
			for(int i=0; i<effect.Length; i++)
			{
				effect[i].DispFeverEffect();
			}
			feverEraseEffect.SetActive(true);
		}

		public void DeleteEffect()
		{
			// Live particles are shrunk to size zero rather than removed, in the fever system, its
			// first child and each laser.
			ParticleSystem.Particle[] par = new ParticleSystem.Particle[feverObject.GetComponent<ParticleSystem>().particleCount];
			int pLength = feverObject.GetComponent<ParticleSystem>().GetParticles(par);
			
			for(int i=0; i<par.Length; i++)
			{
				par[i].size = 0.0f;
			}
			
			feverObject.GetComponent<ParticleSystem>().SetParticles(par, pLength);

			par = new ParticleSystem.Particle[feverObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().particleCount];
			pLength = feverObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().GetParticles(par);

			for (int i=0; i<par.Length; i++)
			{
				par[i].size = 0.0f;
			}

			feverObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().SetParticles(par, pLength);
			
			for(int i=0; i<effect.Length; i++)
			{
				par = new ParticleSystem.Particle[effect[i].gameObject.GetComponent<ParticleSystem>().particleCount];
				pLength = effect[i].gameObject.GetComponent<ParticleSystem>().GetParticles(par);
				
				for(int j=0; j<par.Length; j++)
				{
					par[j].size = 0.0f;
				}
				
				effect[i].gameObject.GetComponent<ParticleSystem>().SetParticles(par, pLength);
			}
		}
	}
}
