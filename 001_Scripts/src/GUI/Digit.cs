/*
 * Shows a single number as a sprite: Awake caches the SpriteRenderer, and DispDigit swaps in the
 * NumberFont entry at the given value.
 */
using UnityEngine;

namespace draranor
{
	public class Digit : MonoBehaviour
	{
		public int DispNum;
		public Sprite[] NumberFont = new Sprite[11];

		/// <summary>
		/// スプライト
		/// </summary>
		private SpriteRenderer Renderer;

		void Awake()
		{
			Renderer = gameObject.GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// デジット活性化 引数の数の応じて変更
		/// </summary>
		/// <param name="num">表示する数</param>
		public void DispDigit(int num)
		{
			// Negative values fall back to the sprite at index 0.
			if (num < 0)
			{
				num = 0;
			}
			Renderer.sprite = NumberFont[num];
		}
	}
}
