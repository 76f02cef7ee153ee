/*
 * Restarts the child LevelUpEffect animations every loopTime seconds. StartLevelUpEffect arms a
 * one-shot level-up, which the next tick plays on every child together with particles, a sound and
 * a camera background fade. After that the color returns to normalColor.
 */
using UnityEngine;

namespace draranor
{
	public class LevelUpEffectManager : MonoSingleton<LevelUpEffectManager> {
		public GameObject[] firstAnimation;
		public Color lastColor;
		public Color levelUpColor;
		public Color normalColor;
		private bool isLevelUp;
		public float loopTime;
		private float timer;
		public GameObject effect;
		public GameObject typingCamera;
		
		void Start () {
			lastColor = normalColor;
			// Starting at loopTime makes the first Update fire an effect at once.
			timer = loopTime;
		}
		
		void Update () {
			timer += Time.deltaTime;
			if(timer > loopTime)
			{
				StartEffect(lastColor);
				timer=0;
			}
		}

		public void StartEffect(Color lastColor)
		{	
			if(isLevelUp)
			{
				for(int i=0; i<transform.childCount; i++)
				{
					transform.GetChild(i).GetComponent<LevelUpEffect>().Init(lastColor);
				}
				
				// A separate loop means every child is initialized before any of them starts
				// animating.
				for(int i=0; i<transform.childCount; i++)
				{
					transform.GetChild(i).GetComponent<LevelUpEffect>().startLevelUpAnimation();
				}
				effect.GetComponent<ParticleSystem>().Play();
				
				isLevelUp = false;
				this.lastColor = normalColor;
				
				Sound.SE.PlayByOrder( SoundData.SE.fx_shining_w_l_01 , this.transform.position,-1);
				
				typingCamera.GetComponent<LevelUpEffectBackColor>().StartAnimation();
				return;
			}
			// On a normal tick every child gets the color, but only the firstAnimation entries
			// start.
			for(int i=0; i<transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<LevelUpEffect>().Init(lastColor);
			}
			
			
			for(int i=0; i<firstAnimation.Length; i++)
			{
				firstAnimation[i].GetComponent<LevelUpEffect>().startAnimation();
			}
		}
		
		public void StartLevelUpEffect()
		{
			lastColor = levelUpColor;
			isLevelUp = true;
		}
	}
}
