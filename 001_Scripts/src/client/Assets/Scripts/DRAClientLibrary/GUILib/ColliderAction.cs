/*
 * Turns a mouse press and release on this object's collider into an OnTap message. On press,
 * Update maps the pointer through GUICamera, records the collider under it, and arms mIsPush only
 * if that collider is this one. On release, OnTap is sent only when the release lands on that same
 * collider.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// あたり判定用の挙動
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class ColliderAction : MonoBehaviour
	{

		/// <summary>
		/// GUIのカメラを規定します。
		/// </summary>
		public Camera GUICamera;

		/// <summary>
		/// 指が触れているボタンを保持します。
		/// </summary>
		private Collider2D mGotButton;

		/// <summary>
		/// プッシュかどうかを保持します。
		/// </summary>
		private bool mIsPush;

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
					mIsPush = true;
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				if (mIsPush == true)
				{
					Vector3 tapPosOnWorld = GUICamera.ScreenToWorldPoint(Input.mousePosition);
					Collider2D tapButton = Physics2D.OverlapPoint(tapPosOnWorld);

					// The press is disarmed before the comparison, so a release off the button
					// also cancels it.
					mIsPush = false;

					if (Equals(mGotButton, tapButton) == true)
					{
						SendMessage("OnTap");
					}
				}
			}
		}
	}

}
