/*
 * Sets up a two-layer sprite pair and passes infection calls on to its EffectInfection. In black
 * mode the first layer shows the next sprite and the second layer is hidden. Otherwise the first
 * layer shows first in white over next.
 */
using UnityEngine;

namespace draranor
{
	public class InfectManager : MonoBehaviour {
		public GameObject firstSprite;
		public GameObject nextSprite;
		public EffectInfection infect;
		
		// Use this for initialization

		public void Init(Sprite first, Sprite next, Vector3 direct, bool isBlack = false)
		{
			SetUp();

			if(isBlack)
			{
				firstSprite.GetComponent<SpriteRenderer>().sprite = next;
				nextSprite.GetComponent<SpriteRenderer>().enabled = false;
			}
			else
			{
				nextSprite.GetComponent<SpriteRenderer>().enabled = true;
				firstSprite.GetComponent<SpriteRenderer>().color = Color.white;
				firstSprite.GetComponent<SpriteRenderer>().sprite = first;
				nextSprite.GetComponent<SpriteRenderer>().sprite = next;
			}


			// Must be set before infect.Init, which reads isBlack to choose each triangle's
			// starting visibility.
			infect.isBlack = isBlack;
			infect.Init(direct);
		}
		
		public void Infect()
		{
			infect.Infect();
		}
		public bool isAllColorChanged()
		{
			return infect.isAllColorChanged();
		}

		private void SetUp()
		{
			nextSprite.GetComponent<SpriteRenderer>().sprite = null;
			firstSprite.GetComponent<SpriteRenderer>().sprite = null;
			nextSprite.GetComponent<SpriteRenderer>().enabled = true;
			firstSprite.GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
