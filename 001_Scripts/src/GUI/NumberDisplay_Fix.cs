/*
 * Shows an integer in a fixed number of digit slots. Start clones Rank children from DigitPrefab,
 * each Margin further along x in world space, and copies the parent's layer, sorting and colour to
 * them. SetDisp stores the value, and Update rewrites it every frame.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// 数字表示のコンポーネント
	/// </summary>
	public class NumberDisplay_Fix : MonoBehaviour
	{
		/// <summary>
		/// 数字単位のPrefab
		/// </summary>
		public GameObject DigitPrefab;

		/// <summary>
		/// 桁数
		/// </summary>
		public int Rank;

		/// <summary>
		/// 数字の間隔
		/// </summary>
		public float Margin;

		/// <summary>
		/// 今表示する数
		/// </summary>
		public int DispNum;

		/// <summary>
		/// Start method
		/// </summary>
		void Start()
		{
			// Children exist only after Start. A value passed to SetDisp earlier still appears,
			// because Update repaints DispNum.
			gameObject.GetComponent<SpriteRenderer>().sprite = null;
			Vector3 position = transform.position;
			for (int i = 0; i < Rank; i++)
			{
				GameObject digit = Instantiate(DigitPrefab) as GameObject;
				SpriteRenderer render = digit.GetComponent<SpriteRenderer>();

				digit.transform.parent = transform;
				digit.transform.position = position;
				digit.transform.localScale = Vector3.one;
				position.x += Margin;
				digit.layer = gameObject.layer;
				render.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
				render.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
			}

		}

		public void SetDisp(int num)
		{
			DispNum = num;
			ResetDigit(DispNum);

		}

		private void ResetDigit(int num)
		{
			// Fills from the last slot back with num % 10. With Rank 3, the value 7 shows 0, 0, 7
			// and 1234 shows 2, 3, 4, since higher digits are dropped.
			for (int i = transform.childCount; i > 0; i--)
			{
				GameObject digit = transform.GetChild(i - 1).gameObject;
				digit.GetComponent<Digit>().DispDigit(num % 10);
				SpriteRenderer render = digit.GetComponent<SpriteRenderer>();
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
				num = num / 10;

			}

		}

		/// <summary>
		/// デジット並び直し
		/// </summary>
		private void SortDigitPosition()
		{
			// Uses the same spacing as Start and needs at least Rank children, or GetChild throws.
			Vector3 position = transform.position;
			for (int i = 0; i < Rank; i++)
			{
				GameObject digit = transform.GetChild(i).gameObject;

				SpriteRenderer render = digit.GetComponent<SpriteRenderer>();

				digit.transform.position = position;
				position.x += Margin;


				digit.layer = gameObject.layer;
				render.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
				render.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
			}
		}



		/// <summary>
		/// Update is called once per frame
		/// </summary>
		void Update()
		{
			ResetDigit(DispNum);
		}
	}

}
