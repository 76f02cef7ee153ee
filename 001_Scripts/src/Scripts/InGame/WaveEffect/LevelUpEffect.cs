/*
 * Tints a sprite from its colour at Start towards lastColor along animCurve, then restores the
 * original colour and returns to Wait. startAnimation runs the animTime version; once past
 * nextAnimationTime, it starts the same animation on each LevelUpEffect in nextAnimation, which
 * chains the effect from one object to the next. startLevelUpAnimation runs the levelUpAnimTime
 * version without chaining.
 */
using UnityEngine;

namespace draranor
{
	public class LevelUpEffect : MonoBehaviour {
		public GameObject[] nextAnimation;
		public eBackGroundState state;

		public Color lastColor;
		public float nextAnimationTime;
		private bool isAnimation;
		public float animTime;
		private float timer;
		public AnimationCurve animCurve;
		public float levelUpAnimTime;

		private Color firstColor;

		private bool isNext;
		
		// Use this for initialization
		void Start () {
			firstColor = GetComponent<SpriteRenderer>().color;
			state = eBackGroundState.Wait;
		}
		
		// Update is called once per frame
		void Update () {
			switch(state)
			{
			case eBackGroundState.Wait:
				Wait ();
				break;
			case eBackGroundState.Animation:
				Animation();
				break;
			case eBackGroundState.Next:
				Next ();
				break;
			case eBackGroundState.LevelUp:
				LevelUp();
				break;
			}
		}

		void Wait()
		{
		}

		void Animation()
		{
			if(timer >= animTime)
			{
				GetComponent<SpriteRenderer>().color = firstColor;
				state = eBackGroundState.Wait;
				return;
			}

			timer +=Time.deltaTime;
			Color c = Color.Lerp(firstColor, lastColor, animCurve.Evaluate (timer/animTime));
			GetComponent<SpriteRenderer>().color = c;

			// isNext limits the chain start to once per run; startAnimation clears it.
			if(timer>nextAnimationTime && !isNext)
			{
				startNextAnimation();
				isNext = true;
			}
		}

		void Next()
		{

		}

		void LevelUp()
		{
			if(timer >= levelUpAnimTime)
			{
				GetComponent<SpriteRenderer>().color = firstColor;
				state = eBackGroundState.Wait;
				return;
			}
			
			timer +=Time.deltaTime;
			Color c = Color.Lerp(firstColor, lastColor, animCurve.Evaluate (timer/levelUpAnimTime));
			GetComponent<SpriteRenderer>().color = c;
		}

		/// <summary>
		/// Only sets the target colour; the start colour stays what the sprite had at Start.
		/// </summary>
		public void Init(Color color)
		{
			lastColor = color;
		}

		public void startAnimation()
		{
			timer = 0;
			state = eBackGroundState.Animation;
			isNext = false;
		}

		public void startLevelUpAnimation()
		{
			state = eBackGroundState.LevelUp;
			timer = 0;
		}

		public void startNextAnimation()
		{
			for(int i=0; i<nextAnimation.Length; i++)
			{
				// Null slots are skipped; non-null entries are expected to have a LevelUpEffect
				// component.
				if(nextAnimation[i] == null){continue;}
				nextAnimation[i].GetComponent<LevelUpEffect>().startAnimation();
			}
		}

		public void endAnimation()
		{
			state = eBackGroundState.Wait;
		}
	}
}
