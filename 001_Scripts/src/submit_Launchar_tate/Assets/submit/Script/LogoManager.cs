/*
 * Shows two logo sprites in turn while the next scene loads in the background, then activates that
 * scene through SceneManager.SceneChange. Start begins the async load with activation held and
 * adds a launch to PopupWindow's count. Update runs a state machine: hold the first sprite for
 * dispTime, fade it out over fadeoutTime, swap to the second and fade it in, hold it, then change
 * scene. A mouse press skips straight to the change at any time.
 */
using UnityEngine;

namespace submit
{
	public class LogoManager : MonoBehaviour
	{
		private enum STATE
		{
			FENNEFEN_LOGO_WAIT , FENNEFEN_FADE_OUT , WAIT , BRIVEREX_LOGO_WAIT , BRIVEREX_FADE_OUT
		}

		public float dispTime = 1.0f;	//何秒間ロゴを表示し続けるか。
		public float fadeoutTime = 0.5f; //何秒でフェードアウトするか
		public UnityEngine.Sprite fennefenSprite;
		public Sprite briverexSprite;
		public string nextSceneName = "submit_Launchar_tate";
		private STATE mState;
		private STATE mPreState;
		private bool mIsChangeState = true;
		private GameTimer timer;
		private SpriteRenderer mSR;
		private bool mIsChangeScene;
		private AsyncOperation mAsync;

		// Use this for initialization
		void Start()
		{
			mSR = GetComponent<SpriteRenderer>();
			// Activation is held back so the loaded scene does not replace the logos on its own.
			mAsync = Application.LoadLevelAsync(nextSceneName);
			mAsync.allowSceneActivation = false;

			//アップデート
			PopupWindow.AddLaunchCount();	
			
			Application.targetFrameRate = 60;
		}

		// Update is called once per frame
		void Update()
		{
			// A state set during one frame is noticed on the next, where mIsChangeState lets that
			// state set up its sprite and timer once. The field starts true so the first state
			// also initialises.
			if (mState != mPreState)
			{
				mPreState = mState;
				mIsChangeState = true;
			}

			switch (mState)
			{
			case STATE.FENNEFEN_LOGO_WAIT:
				if (mIsChangeState)
				{
					mSR.sprite = fennefenSprite;
					mSR.color = AlphaChange(mSR.color, 1);
					timer = new GameTimer(dispTime);
				}
				if (timer.Update())
				{
					mState = STATE.FENNEFEN_FADE_OUT;
				}
				break;
			case STATE.FENNEFEN_FADE_OUT:
				if (mIsChangeState)
				{
					timer = new GameTimer(fadeoutTime);
				}
				timer.Update();
				mSR.color = AlphaChange(mSR.color, timer.timeInverseRate, 1);
				if (timer.IsTimeUp())
				{
					mState = STATE.WAIT;
				}
				break;
			case STATE.WAIT:
				if (mIsChangeState)
				{
					mSR.sprite = briverexSprite;
					timer = new GameTimer(fadeoutTime);
				}
				timer.Update();
				mSR.color = AlphaChange(mSR.color, timer.timeRate, 1);
				if (timer.IsTimeUp())
				{
					mState = STATE.BRIVEREX_LOGO_WAIT;
				}
				break;
			case STATE.BRIVEREX_LOGO_WAIT:
				if (mIsChangeState)
				{
					mSR.color = AlphaChange(mSR.color, 1);
					timer = new GameTimer(dispTime);
				}
				if (timer.Update())
				{
					mState = STATE.BRIVEREX_FADE_OUT;
				}
				break;
			case STATE.BRIVEREX_FADE_OUT:
				if (mIsChangeState)
				{
					if (!mIsChangeScene)
					{
						SceneManager.SceneChange(mAsync);
						mIsChangeScene = true;
					}
				}
				break;
			}
			mIsChangeState = false;

			//ボタン押したらスキップ
			if (Input.GetMouseButton(0)&& !mIsChangeScene)
			{
				// mIsChangeScene ensures SceneChange is called only once, whether it is reached
				// through the sequence or through a press.
				SceneManager.SceneChange(mAsync);
				mIsChangeScene = true;
			}
		}

		private Color AlphaChange(Color color, float alpha, float maxAlpha = 1.0f)
		{
			Color ret = color;
			// Only alpha changes, so alpha 0.25 with maxAlpha 1 gives 0.25 while RGB is kept.
			ret.a = alpha * maxAlpha;
			return ret;
		}
	}
}
