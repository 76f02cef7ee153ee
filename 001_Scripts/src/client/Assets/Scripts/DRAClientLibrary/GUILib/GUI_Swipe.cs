/*
 * Detects a swipe on this object's 2D collider. A press must start and end over that same
 * collider. The world-space displacement between the two points is compared against the
 * thresholds, and the result is sent as SwipeRight, SwipeLeft, SwipeUP or SwipeDown to this
 * GameObject's components through SendMessage.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// スワイプクラス
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class GUI_Swipe : MonoBehaviour
	{
		/// <summary>
		/// 効果音のタイプ
		/// </summary>
		public enum UISound
		{
			UI_ENTER,
			UI_CANCEL
		};

		/// <summary>
		/// GUIのカメラを規定します。
		/// </summary>
		public Camera GUICamera;

		/// <summary>
		/// 横の閾値を規定します。
		/// </summary>
		public float WideThreshold;

		/// <summary>
		/// 縦の閾値を規定します。
		/// </summary>
		public float HeightThreshold;

		/// <summary>
		/// 指が触れているボタンを保持します。
		/// </summary>
		private Collider2D mGotButton;

		/// <summary>
		/// プッシュかどうかを保持します。
		/// </summary>
		private bool mIsPush;

		private Vector3 tapPos;

		public bool PlaySE = true;

		public UISound playingSE;

		/// <summary>
		/// アップデート。
		/// </summary>
		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				tapPos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
				mGotButton = Physics2D.OverlapPoint(tapPos);

				// Only a press that lands on this object's own collider arms the release check.
				if (mGotButton != null && mGotButton.Equals(gameObject.GetComponent<Collider2D>()))
				{
					mIsPush = true;
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				if (mIsPush == true)
				{
					Vector3 tapPosOnWorld = GUICamera.ScreenToWorldPoint(Input.mousePosition);
					Collider2D tapButton = Physics2D.OverlapPoint(tapPosOnWorld);

					mIsPush = false;

					// The release must hit the same collider as the press; otherwise no swipe is
					// reported.
					if (Equals(mGotButton, tapButton) == true)
					{
						Vector3 diff = tapPosOnWorld - tapPos;
						// Horizontal is tested first. With WideThreshold 1, a move of (1.5, 3)
						// reports SwipeRight even though the vertical distance is larger.
						if (diff.x > WideThreshold)
						{
							SendMessage("SwipeRight");
							PlaySwipeSE();
						}
						else if (diff.x < -WideThreshold)
						{
							SendMessage("SwipeLeft");
							PlaySwipeSE();
						}
						else if (diff.y > HeightThreshold)
						{
							SendMessage("SwipeUP");
							PlaySwipeSE();
						}
						else if (diff.y < -HeightThreshold)
						{
							SendMessage("SwipeDown");
							PlaySwipeSE();
						}
					}
				}
			}
		}

		/// <summary>
		/// スワイプした時の音 (PlaySE が true の時、playingSE の音)
		/// </summary>
		void PlaySwipeSE()
		{
			if (PlaySE) Sound.SE.PlayByOrder(playingSE == UISound.UI_CANCEL ? SoundData.SE.ui_touch_cancel_w_h_01 : SoundData.SE.ui_touch_enter_w_m_01, transform.position, -1);
		}
	}

}
