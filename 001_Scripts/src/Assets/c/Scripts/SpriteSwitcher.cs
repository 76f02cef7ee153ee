/*
 * Sets the SpriteRenderer's sprite to the sprites entry at index, which must lie inside the array.
 */
using UnityEngine;

namespace draranor
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class SpriteSwitcher : MonoBehaviour
	{
		public Sprite[]	sprites;
		private SpriteRenderer rend;

		void Awake () {
			rend = GetComponent<SpriteRenderer>();
		}

		public void SwitchSprite(int index)
		{
			rend.sprite = sprites[index];
		}
	}
}
