/*
 * Animates the attached camera's background color with a small state machine. StartAnimation
 * blends from the current color to lastColor over animTime. The extra states blend toward
 * ExtraClor over exTime and back. Each state returns to Wait when its time runs out.
 */
using UnityEngine;

namespace draranor
{
	public class LevelUpEffectBackColor : MonoBehaviour {
		private Color firstColor;
		public Color lastColor;
		public Color ExtraClor;
		public float animTime;
		public float exTime;
		public eBackColorState state;
		public AnimationCurve animCurve;
		public AnimationCurve exAnimCurve;
		private float timer;
		
		private Camera backCamera;
		// Use this for initialization
		void Start () {
			backCamera = GetComponent<Camera>();
		}
		
		// Update is called once per frame
		void Update () {
			switch(state)
			{
			case eBackColorState.Wait:
				Wait ();
				break;
			case eBackColorState.Animation:
				Animation ();
				break;
			case eBackColorState.Extra:
				ExtraAnimation();
				break;
			case eBackColorState.ExtraBack:
				ExtraAnimationBack();
				break;
			}
		}
		
		void Wait()
		{
		}
		
		void Animation()
		{
			timer +=Time.deltaTime;
			if(timer>animTime)
			{
				state = eBackColorState.Wait;
				timer=0;
			}
			Color c = Color.Lerp(firstColor, lastColor, animCurve.Evaluate (timer/animTime));
			backCamera.backgroundColor = c;
		}
		
		void ExtraAnimation()
		{
			timer +=Time.deltaTime;
			if(timer>exTime)
			{
				state = eBackColorState.Wait;
				timer=0;
				return;
			}
			Color c = Color.Lerp(firstColor, ExtraClor, exAnimCurve.Evaluate (timer/exTime));
			backCamera.backgroundColor = c;
		}
		
		void ExtraAnimationBack()
		{
			timer +=Time.deltaTime;
			if(timer>exTime)
			{
				state = eBackColorState.Wait;
				timer=0;
				return;
			}
			// The curve is read backwards; with exTime 0.5 and timer 0.1 it is evaluated at 0.8.
			Color c = Color.Lerp(firstColor, ExtraClor, exAnimCurve.Evaluate (1-(timer/exTime)));
			backCamera.backgroundColor = c;
		}
		
		public void StartAnimation()
		{
			timer = 0;
			state = eBackColorState.Animation;
			// firstColor is captured only here, so the extra animations blend from whatever color
			// the last StartAnimation saw.
			firstColor = backCamera.backgroundColor;
		}
		
		public void StartExtraAnimation()
		{	
			timer = 0;
			state = eBackColorState.Extra;
		}
		
		public void StartExtraAnimationBack()
		{	
			timer = 0;
			state = eBackColorState.ExtraBack;
		}
	}
}
