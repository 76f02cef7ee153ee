/*
 * Acts as a sprite button that reacts to a mouse press and release over its own collider. On
 * press, Update shrinks it by mPushScale and sets its alpha to mPushAlpha. On release, it restores
 * the scale and the color captured in Awake. If the release lands on the same collider, it sends
 * OnTap and, when PlaySE is set, plays the enter or cancel sound chosen by playingSE.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// ボタンクラス
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(SpriteRenderer))]
	public class GUI_Button : MonoBehaviour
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
		/// プッシュ時のサイズの変更量を規定します。
		/// </summary>
		private Vector3 mPushScale = Vector3.zero;

		/// <summary>
		/// プッシュ時のアルファ値を規定します。
		/// </summary>
		private float mPushAlpha = 0.6f;

		/// <summary>
		/// 指が触れているボタンを保持します。
		/// </summary>
		private Collider2D mGotButton;

		/// <summary>
		/// プッシュかどうかを保持します。
		/// </summary>
		private bool mIsPush;

		/// <summary>
		/// When false, taps still send OnTap but play no sound.
		/// </summary>
		public bool PlaySE = true;

		public UISound playingSE;

		[HideInInspector]
		public Color defaultColor;

		void Awake()
		{
			// Captured once, so every release restores this color and overwrites any color set on
			// the renderer after Awake.
			defaultColor = GetComponent<SpriteRenderer>().color;
		}

		/// <summary>
		/// アップデート。
		/// </summary>
		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 tapPosOnWorld = GUICamera.ScreenToWorldPoint(Input.mousePosition);
				mGotButton = Physics2D.OverlapPoint(tapPosOnWorld);

				if (Equals(mGotButton, gameObject.GetComponent<Collider2D>()))
				{
					// The matching += on release undoes this; with mPushScale left at zero, the
					// scale never changes.
					mGotButton.transform.localScale -= mPushScale;
					Color newColor = mGotButton.gameObject.GetComponent<SpriteRenderer>().color;
					newColor.a = mPushAlpha;
					mGotButton.gameObject.GetComponent<SpriteRenderer>().color = newColor;

					mIsPush = true;
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				if (mIsPush == true)
				{
					mGotButton.transform.localScale += mPushScale;
					mGotButton.gameObject.GetComponent<SpriteRenderer>().color =  defaultColor;

					Vector3 tapPosOnWorld = GUICamera.ScreenToWorldPoint(Input.mousePosition);
					Collider2D tapButton = Physics2D.OverlapPoint(tapPosOnWorld);

					mIsPush = false;

					if (Equals(mGotButton, tapButton) == true)
					{
						SendMessage("OnTap");
						// The sound plays after OnTap has been dispatched, and only for a
						// completed tap.
						if (PlaySE)
						{
							switch (playingSE)
							{
								case UISound.UI_CANCEL:
								Sound.SE.Play((SoundData.SE.ui_touch_cancel_w_h_01), Vector3.zero,false);
								break;
								case UISound.UI_ENTER:
								Sound.SE.Play(SoundData.SE.ui_touch_enter_w_m_01, Vector3.zero,false);
								break;
							}
						}
					}
				}
			}
		}
	}
}
