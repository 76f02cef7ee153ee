/*
 * Runs a scene change behind a sprite fade. One ChangeFadeScene call starts it. Update raises the
 * sprite's alpha over fadeTime, then switches scenes either by name or by allowing a preloaded
 * AsyncOperation to activate. It waits one frame, lowers the alpha again, and destroys itself.
 * DontDestroyOnLoad keeps the object alive across the load. New requests are ignored unless the
 * state is NONE.
 */
using UnityEngine;

namespace submit
{
	/// <summary>
	/// シーン切り替えのフェード（SceneManagerがプレハブ「submit/Prefabs/Fade」から作る）
	/// 暗くする → シーン切り替え → 明るくする、終わったら消える
	/// </summary>
	public class Fade : MonoBehaviour
	{
		public enum STATE
		{
			NONE,		//	何もしていない
			FADE_IN,	//	暗くしている
			CHANGE,		//	シーン切り替え中
			FADE_OUT,	//	明るくしている
		}

		public static Fade instance { get; private set; }

		public float fadeTime = 0.5f;	//何秒でフェードするか

		private STATE mState = STATE.NONE;
		private GameTimer mTimer;
		private SpriteRenderer mSR;
		private string mSceneName;
		private AsyncOperation mAsync;

		void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			mSR = GetComponent<SpriteRenderer>();
			// fadeTime is passed by value here, so changing it after Awake does not change this
			// timer.
			mTimer = new GameTimer(fadeTime);
			SetAlpha(0.0f);
		}

		public void ChangeFadeScene(string sceneName)
		{
			// A request made during a fade is dropped, so the first scene change wins.
			if (mState != STATE.NONE) return;
			mSceneName = sceneName;
			StartFadeIn();
		}

		public void ChangeFadeScene(AsyncOperation asyncOperation)
		{
			if (mState != STATE.NONE) return;
			mAsync = asyncOperation;
			StartFadeIn();
		}

		public STATE getState()
		{
			return mState;
		}

		//	今のフェードの進行度(0～1)
		public float getRate()
		{
			return mTimer.timeRate;
		}

		void Update()
		{
			switch (mState)
			{
			case STATE.FADE_IN:
				mTimer.Update();
				SetAlpha(mTimer.timeRate);
				if (mTimer.IsTimeUp())
				{
					// A stored AsyncOperation takes priority over a scene name.
					if (mAsync != null)
					{
						mAsync.allowSceneActivation = true;
					}
					else
					{
						Application.LoadLevel(mSceneName);
					}
					mState = STATE.CHANGE;
				}
				break;
			case STATE.CHANGE:
				//	切り替わった次のフレームから明るくする
				mTimer.Reset();
				mState = STATE.FADE_OUT;
				break;
			case STATE.FADE_OUT:
				mTimer.Update();
				SetAlpha(mTimer.timeInverseRate);
				if (mTimer.IsTimeUp())
				{
					mState = STATE.NONE;
					Destroy(gameObject);
				}
				break;
			}
		}

		private void StartFadeIn()
		{
			mTimer.Reset();
			mState = STATE.FADE_IN;
		}

		private void SetAlpha(float alpha)
		{
			Color color = mSR.color;
			color.a = alpha;
			mSR.color = color;
		}
	}
}
