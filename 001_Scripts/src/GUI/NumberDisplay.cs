/*
 * Draws a number as a row of child sprite objects cloned from DigitPrefab, one child per
 * character. SetDisp stores an int or a float, resizes the children to the character count, and
 * writes each character into its child's Digit. Update then lays the children out every frame from
 * anchor, Margin and, for integers, the comma Offset. The object's own SpriteRenderer draws
 * nothing, but every child copies its layer, sorting layer, sorting order and colour. isFloat
 * picks the layout path, so the value last passed to SetDisp decides it.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// 数字表示用クラス
	/// </summary>
	public class NumberDisplay : MonoBehaviour
	{
		/// <summary>
		/// 整列方法の列挙子
		/// </summary>
		public enum ANCHOR
		{
			/// <summary>
			/// RIGHT puts the last child at the local origin, CENTER centres the row on it, and
			/// LEFT starts the first child there.
			/// </summary>
			RIGHT,
			CENTER,
			LEFT
		}

		/// <summary>
		/// 記号の列挙子
		/// </summary>
		public enum SYMBOL
		{
			/// <summary>
			/// Codes for Digit.DispDigit beyond the digits 0 to 9; the float path sends DOT for a
			/// decimal point.
			/// </summary>
			COLON = 10,
			DOT = 11
		}


		/// <summary>
		/// 数字単位のプレハブ
		/// </summary>
		public GameObject DigitPrefab;

		/// <summary>
		/// 整列方法
		/// </summary>
		public ANCHOR anchor = ANCHOR.LEFT;

		/// <summary>
		/// カンマを入れるかどうか
		/// </summary>
		public bool iscomma;

		/// <summary>
		/// 表示する数
		/// </summary>
		public int DispNum;
		public float DispNumFloat;

		/// <summary>
		/// 数字の間隔
		/// </summary>
		public float Margin;

		/// <summary>
		/// Commaの細かいずれ補正
		/// </summary>
		public float Offset;

		/// <summary>
		/// 小数点あります？
		/// </summary>
		private bool isFloat;
		/// <summary>
		/// No exponent, no group separators and at most nine fractional digits, so 3.5f gives "3.5"
		/// and 2f gives "2"; the length of this string is the child count.
		/// </summary>
		private const string FloatFormat = "0.#########";

		/// <summary>
		/// Awake method
		/// </summary>
		void Awake()
		{
			// Clears the parent's sprite so only the children are drawn; its renderer still
			// supplies the values they copy. SetDisp(0) leaves one child showing 0.
			gameObject.GetComponent<SpriteRenderer>().sprite = null;
			SetDisp(0);
		}

		/// <summary>
		/// Use this for initialization
		/// </summary>
		void Start()
		{

		}

		/// <summary>
		/// Update is called once per frame
		/// </summary>
		void Update()
		{

			// Runs every frame, so changes to anchor, Margin, Offset or the parent's colour show
			// without calling SetDisp again.
			if (!isFloat)
			{
				ResetDigitPosition();
			}
			else
			{
				ResetDigitPosition(DispNumFloat);
			}
		}

		/// <summary>
		/// 数字を変化させます
		/// </summary>
		/// <param name="num">反映する数</param>
		public void SetDisp(int num)
		{

			DispNum = num;
			isFloat = false;
			// One child per character of the decimal string: 1234 needs four.
			int DigitNumber = num.ToString().Length;
			if (DigitNumber != transform.childCount)
			{
				SortDigit(DigitNumber);
			}

			ResetDigitPosition();
			ResetDigit(DispNum);
		}

		/// <summary>
		/// 数字を変化させます
		/// </summary>
		/// <param name="num">反映する数</param>
		public void SetDisp(float num)
		{
			int DigitNumber = num.ToString(FloatFormat, System.Globalization.CultureInfo.InvariantCulture).Length;
			DispNumFloat = num;
			isFloat = true;
			if (DigitNumber != transform.childCount)
			{
				SortDigit(DigitNumber);
			}
			ResetDigitPosition(num);
			ResetDigit(num);
		}

		/// <summary>
		/// 桁の先決め
		/// </summary>
		/// <param name="length"></param>
		private void SortDigit(int length)
		{
			if (length > transform.childCount)
			{
				for (int i = transform.childCount; i < length; i++)
				{
					GameObject digit = Instantiate(DigitPrefab) as GameObject;
					SpriteRenderer render = digit.GetComponent<SpriteRenderer>();

					digit.transform.parent = transform;
					digit.transform.position = transform.position;
					digit.transform.localScale = Vector3.one;
					digit.layer = gameObject.layer;
					render.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
					render.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
					render.color = gameObject.GetComponent<SpriteRenderer>().color;
				}
			}
			else if (length < transform.childCount)
			{
				int ChildChount = transform.childCount;
				for (int i = 0; i < ChildChount - length; i++)
				{
					// The child is detached before Destroy, which only takes effect at frame end,
					// so the next pass finds a different child at this index. Going from 5
					// children to 3 removes two and leaves three.
					Transform tf = transform.GetChild(length - 1);
					tf.parent = null;
					Destroy(tf.gameObject);
				}

			}

		}

		/// <summary>
		/// 描画する数の分図式
		/// </summary>
		/// <param name="num"></param>
		private void ResetDigit(int num)
		{
			for (int i = transform.childCount; i > 0; i--)
			{
				// Walks back from the last child, giving each num % 10 and then dividing by ten:
				// 305 on three children shows 3, 0, 5 from left to right.
				transform.GetChild(i - 1).gameObject.GetComponent<Digit>().DispDigit(num % 10);
				transform.GetChild(i - 1).gameObject.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
				num = num / 10;

			}
		}

		private void ResetDigit(float num)
		{
			string numStr = num.ToString(FloatFormat, System.Globalization.CultureInfo.InvariantCulture);	// 指数や , を出さない
			for (int i = 0; i < transform.childCount; i++)
			{
				if (numStr[i] != '.')
				{
					transform.GetChild(i).gameObject.GetComponent<Digit>().DispDigit(numStr[i] - '0');	// 符号は Digit が 0 に
				}
				else
				{
					transform.GetChild(i).gameObject.GetComponent<Digit>().DispDigit((int)SYMBOL.DOT);
					// The dot child skips the colour copy below. ResetDigitPosition, which Update
					// runs, sets its colour anyway.
					continue;
				}
				transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
				num = num * 10f;
			}
		}

		/// <summary>
		/// 整列用のポジションに並び直す
		/// </summary>
		private void ResetDigitPosition()
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				GameObject digit = transform.GetChild(i).gameObject;
				Digit digitDisplay = digit.GetComponent<Digit>();
				SpriteRenderer render = digit.GetComponent<SpriteRenderer>();
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
				// The step is the width of the Digit's first NumberFont sprite divided by 2.2,
				// plus Margin. A width of 0.44 and a Margin of 0.05 give 0.25, so child i sits at
				// 0.25 * i before anchoring.
				float MarginNumber = digitDisplay.GetComponent<Digit>().NumberFont[0].bounds.size.x / 2.2f;
				digitDisplay.transform.localPosition = new Vector3((MarginNumber + Margin) * i, 0, 0);

				digit.layer = gameObject.layer;
				render.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
				render.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				render.color = gameObject.GetComponent<SpriteRenderer>().color;

				switch (anchor)
				{
					// Shifts every child left by step * (childCount - 1): three children at 0,
					// 0.25 and 0.5 end at -0.5, -0.25 and 0.
					case ANCHOR.RIGHT:
						//右揃え

						if (iscomma && transform.childCount > 4 && i < transform.childCount - 4)
						{
							// With iscomma set and more than four children, the children before
							// the last four move a further Offset left; with five children only
							// child 0 moves.
							digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1) + Offset, 0, 0);
						}
						else
						{
							digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1), 0, 0);
						}

						break;
					// Half the RIGHT shift, so the same three children end at -0.25, 0 and 0.25.
					case ANCHOR.CENTER:
						//センター揃え
						if (iscomma && transform.childCount > 4 && i < transform.childCount - 4)
						{
							digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1) * 0.5f + Offset, 0, 0);
						}
						else
						{
							digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1) * 0.5f, 0, 0);
						}

						break;
					case ANCHOR.LEFT:
						//左揃え

						if (iscomma && transform.childCount > 4 && i < transform.childCount - 4)
						{
							digitDisplay.transform.localPosition = new Vector3((MarginNumber + Margin) * i - Offset, 0, 0);
						}


						break;
				}
			}
		}

		/// <summary>
		/// 整列用のポジションに並び直す(小数点)
		/// </summary>
		private void ResetDigitPosition(float num)
		{
			// Same layout as the integer path, without the comma Offset; the decimal point child
			// takes a full step.
			for (int i = 0; i < transform.childCount; i++)
			{
				GameObject digit = transform.GetChild(i).gameObject;
				Digit digitDisplay = digit.gameObject.GetComponent<Digit>();
				SpriteRenderer render = digit.gameObject.GetComponent<SpriteRenderer>();
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
				float MarginNumber = digitDisplay.GetComponent<Digit>().NumberFont[0].bounds.size.x / 2.2f;
				digitDisplay.transform.localPosition = new Vector3((MarginNumber + Margin) * i, 0, 0);

				digit.layer = gameObject.layer;
				render.sortingLayerID = gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
				render.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				render.color = gameObject.GetComponent<SpriteRenderer>().color;
				digitDisplay.transform.localPosition = new Vector3((MarginNumber + Margin) * i, 0, 0);

				switch (anchor)
				{
					case ANCHOR.RIGHT:
						//右揃え
						digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1), 0, 0);

						break;
					case ANCHOR.CENTER:
						//センター揃え
						digitDisplay.transform.localPosition -= new Vector3((MarginNumber + Margin) * (transform.childCount - 1) * 0.5f, 0, 0);


						break;
					case ANCHOR.LEFT:
						//左揃え


						break;
				}

			}
		}
	}

}
