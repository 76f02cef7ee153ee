/*
 * Makes a sprite act as a press button. A mouse press over its collider scales it by PushScale. On
 * release, scale and color are restored, and if the pointer is still over the same collider, OnTap
 * is sent to this GameObject's components, such as TwitterButton. The press is matched by
 * GameObject name and then checked against this object's own collider.
 */
using UnityEngine;

namespace submit
{
	[RequireComponent(typeof(SpriteRenderer))]
	[RequireComponent(typeof(BoxCollider2D))]
	public class GUI_Button : MonoBehaviour
	{
		public enum UISound
		{
			UI_ENTER,
			UI_CANCEL,
		}
		
		public Camera GUICamera;
		[HideInInspector]public Color defaultColor;
		private Collider2D mGotButton;
		private bool mIsPush = false;
		//取ったときのボタンのスケール
		private Vector3 mPushScale;
		public float PushScale;
		// Use this for initialization
		void Awake()
		{
			//初期カラー保存
			defaultColor = GetComponent<SpriteRenderer>().color;
			// Computed once, so scale changes made after Awake are not reflected. Release divides
			// by PushScale to get back the original scale.
			mPushScale = transform.localScale * PushScale;
		}
		
		// Update is called once per frame
		void Update()
		{
			if(Input.GetMouseButtonDown(0))
			{
				//マウスタップした場所を保存
				Vector3 mousePos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
		 
				//マウスタップした場所に対するColliderを受け取る(検知)
				Collider2D[] GotCollider = Physics2D.OverlapPointAll(mousePos);
				foreach (Collider2D col in GotCollider)
				{
					//名前で判断
					if(col.name == gameObject.name)
					{
						// If several hit colliders share this name, the last one in the array is
						// kept.
						mGotButton = col;
					}
				}
		 
				//タップしたボタンと現在のオブジェクトが同じか
				if(Equals(mGotButton, gameObject.GetComponent<Collider2D>()))
				{
					//取得したボタンのスケールを変更
					mGotButton.transform.localScale = mPushScale;
					Color color = mGotButton.gameObject.GetComponent<SpriteRenderer>().color;
					mGotButton.gameObject.GetComponent<SpriteRenderer>().color = color;
					mIsPush = true;
				}
	 
			}
		 
			//マウスを離した時
			if (Input.GetMouseButtonUp(0)&&mIsPush)
			{
				//押しているボタンのスケールを元に戻す
				mGotButton.transform.localScale = mPushScale / PushScale;
				//色元に戻す
				mGotButton.gameObject.GetComponent<SpriteRenderer>().color = defaultColor;
		 
				//マウスタップした場所を保存
				Vector3 mousePos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
		 
				//マウスタップ地点にColliderの位置に合うかを基準に
				Collider2D tappedButton = Physics2D.OverlapPoint(mousePos);
				// A release anywhere ends the press, but OnTap fires only if the pointer is still
				// over the pressed collider.
				mIsPush = false;
				//マウスタップ地点にColliderの位置に合うかを基準に
				if (Equals(mGotButton, tappedButton))
				{
					SendMessage("OnTap");
				}
				mGotButton = null;
			}
		}
	}
}
