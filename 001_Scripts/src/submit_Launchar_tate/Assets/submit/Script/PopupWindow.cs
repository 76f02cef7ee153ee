/*
 * Asks the player for a store review after enough launches. State and launch count persist in
 * PlayerPrefs: AddLaunchCount increments the count at startup unless the player opted out, and
 * Start loads both into fields. DisplayPopupWindow or DisplayPopupWindowHighScore arms a short
 * wait when the stored state allows it and the count has reached POPUP_COUNT. Update then opens
 * the native dialog through PopupUtility, zeroes the count and polls its result each frame to save
 * the new state.
 */
using UnityEngine;

namespace submit
{
	public class PopupWindow : MonoBehaviour
	{
		public enum STATE
		{
			/// <summary>
			/// No answer yet; in this state only DisplayPopupWindowHighScore shows the dialog.
			/// </summary>
			FIRST = 0,
			/// <summary>
			/// Saved after the player chooses later; only DisplayPopupWindow shows the dialog
			/// again.
			/// </summary>
			LATE_POPUP = 1 ,
			/// <summary>
			/// Saved after agreeing or declining for good; AddLaunchCount stops counting.
			/// </summary>
			NO_POPUP_FOREVER = 2,
		}

		private string url = UrlToReview.url;

		private static PopupWindow mInstance;

		private string title;	//ダイアログのタイトル
		private string mes;	//表示するメッセージ
		private string yes_str;	//レビューしてくれた人向けのボタン。
		private string late_str;//後でしますボタン
		private string no_forever_str;	//レビューしない人向けのボタン
		
		public int mLaunchCount;
		public int mState;

		private bool mIsPopup;
		private bool mIsPopupWait;

		private static float POPUP_WAIT_TIME = 1.0f;
		private static int POPUP_COUNT = 3;

		private static string STATE_KEY = "submit_launch_key_state";
		private static string LAUNCH_COUNT_KEY = "submit_launch_key_count";

		private bool isPressYes;
		
		private GameTimer mTimer;


		public static PopupWindow Instance
		{
			get
			{
				// Found lazily and cached. The result is null when no PopupWindow exists in the
				// scene, which callers such as TwitterButton check.
				if(mInstance == null)
				{
					mInstance = FindObjectOfType<PopupWindow>();
				}
				return mInstance;
			}
		}

		void Start()
		{
			// Versions below 7 get a separate set of strings with an empty title.
			if(UrlToReview.GetiOSVersion() < 7.0f)
			{
				title		= string.Empty;
				mes			= UrlToReview.ios6Mes;
				yes_str		= UrlToReview.ios6Yes;
				late_str	= UrlToReview.ios6late;
				no_forever_str = UrlToReview.ios6no_forever;
			}
			else
			{
				title		= UrlToReview.title;
				mes			= UrlToReview.mes;
				yes_str		= UrlToReview.yes;
				late_str	= UrlToReview.late;
				no_forever_str = UrlToReview.no_forever;
			}

			mTimer = new GameTimer();
			mTimer.limitTime = POPUP_WAIT_TIME;
			mTimer.SetFullTime();

			// The values are read once here, so later AddLaunchCount writes to PlayerPrefs do not
			// update these fields.
			mState = PlayerPrefs.GetInt(STATE_KEY, (int)STATE.FIRST);
			mLaunchCount = PlayerPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
		}

		public static void AddLaunchCount()
		{
			STATE state = (STATE)PlayerPrefs.GetInt(STATE_KEY, (int)STATE.FIRST);
			if (state == STATE.NO_POPUP_FOREVER)
			{
				Debug.Log("PopupWindow : STATE.NO_POPUP_FOREVER");
				return;
			}
			int count = PlayerPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
			count++;
			Debug.Log("PopupWindow : " + count);
			PlayerPrefs.SetInt(LAUNCH_COUNT_KEY, count);
		}

		public void DisplayPopupWindow()
		{
			Debug.Log("PopupWIndow : DisplayWindow");
			if (mState != (int)STATE.LATE_POPUP)
			{
				return;
			}
			// With POPUP_COUNT at 3, the third counted launch allows the dialog.
			if (mLaunchCount >= POPUP_COUNT)
			{
				mIsPopupWait = true;
				mIsPopup = false;
				mTimer.Reset();
				Debug.Log("PopupWIndow : START POPUP");
			}
		}

		public void DisplayPopupWindowHighScore()
		{
			Debug.Log("PopupWIndow : DisplayWindowHighScore");
			if (mState != (int)STATE.FIRST)
			{
				return;
			}
			if (mLaunchCount >= POPUP_COUNT)
			{
				mIsPopupWait = true;
				mIsPopup = false;
				mTimer.Reset();
			}
		}

		public void StopPopupWindow()
		{
			mIsPopupWait = false;
			mIsPopup = false;
			mTimer.Reset();
		}

		public bool IsPopupWindow()
		{
			return mIsPopup;
		}

		// Update is called once per frame
		void Update()
		{
			if(mIsPopupWait)
			{
				// A Fire1 press before mTimer.Update reports true cancels the wait, so the dialog
				// appears only if the player does not tap during it.
				if (mTimer.Update())
				{
					Debug.Log("PopupWIndow : Popup");
					mIsPopup = true;
					mIsPopupWait = false;
					PopupUtility.OpenPopupWindow(title, mes, yes_str, late_str, no_forever_str);
					// The count restarts on display, so a later prompt needs POPUP_COUNT more
					// launches.
					mLaunchCount = 0; 
					PlayerPrefs.SetInt(LAUNCH_COUNT_KEY, 0);
				}
				else if(Input.GetButtonDown("Fire1"))
				{
					Debug.Log("PopupWIndow : Tap");
					mIsPopup = false;
					mIsPopupWait = false;
					mTimer.Reset();
				}
			}

			if (!mIsPopup)
			{
				return;
			}

			// STAY means no answer yet, and polling continues on later frames.
			switch (PopupUtility.getResult())
			{
				case PopupUtility.RESULT.STAY :
				{
					break;
				}
				case PopupUtility.RESULT.YES :
				{						// (1)こたえた
					// The first YES opens the review URL; later YES results return without
					// reopening it.
					if (isPressYes)
					{
						return;
					}
					isPressYes = true;
					Application.OpenURL(url);
					mIsPopup = false;
					mState = (int)STATE.NO_POPUP_FOREVER;
					PlayerPrefs.SetInt (STATE_KEY, mState);
					break;
				}
				case PopupUtility.RESULT.NO :
				{					// (2)あとで
					mIsPopup = false;
					mState = (int)STATE.LATE_POPUP;
					PlayerPrefs.SetInt(STATE_KEY, mState);
					break;
				}
				
				case PopupUtility.RESULT.NOT_DISPLAY_NEXT :
				{				// (3)したくない
					mIsPopup = false;
					mState = (int)STATE.NO_POPUP_FOREVER;
					PlayerPrefs.SetInt(STATE_KEY, mState);
					break;
				}
			}


		}

		public void AddResultCount()
		{
		}
	}
}
