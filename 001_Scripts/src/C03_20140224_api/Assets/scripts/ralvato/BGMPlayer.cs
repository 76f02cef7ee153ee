using UnityEngine;

namespace ralvato
	{
	public class BGMPlayer : SoundPlayer
		{
		protected override void Start ()
			{
			base.Start ();
			}
	
		// Update is called once per frame
		protected override void Update ()
			{
			base.Update ();
			}
		}
	}
