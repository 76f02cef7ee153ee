/*
 * Times one triangle's switch. After SetNext it waits its own delay, then hides its renderer (or
 * shows it in black mode) and sets isChangedColor for EffectInfection to poll.
 */
using UnityEngine;

namespace draranor
{
	public class InfectVertices : MonoBehaviour {
		public int id;
		public bool next;
		private float timer;
		private float randamTime;
		
		public bool isChangedColor;

		private EffectInfection infect;
		
		// Use this for initialization
		void Start (){
		}
		
		// Update is called once per frame
		void Update () {
			if(next)
			{
				timer+=Time.deltaTime;
				if(timer < randamTime){return;}
				if(!infect.isBlack)
				{
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
				else
				{
					gameObject.GetComponent<SpriteRenderer>().enabled = true;
				}
				next = false;
				isChangedColor = true;
			}
		}
		
		public void SetNext()
		{
			timer = 0;
			next = true;
		}
		
		public void SetRandomTime()
		{	
			infect = transform.parent.transform.parent.GetComponent<EffectInfection>();
			// The delay grows with id, plus a random spread. With colorInfectTime 0.1, id 5 and
			// range (0, 0.2), it comes to 0.5 to 0.7 seconds.
			randamTime = infect.colorInfectTime*id+Random.Range(infect.deleteRandTime.x ,infect.deleteRandTime.y);
		}
	}
}
