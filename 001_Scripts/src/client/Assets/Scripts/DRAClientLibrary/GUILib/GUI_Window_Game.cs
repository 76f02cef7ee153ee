/*
 * Slides a game window in and out over movetime along moveTimeCurve. DispWindow opens it once,
 * pausing the blur and moving effect layers to GUI_3, and CloseWindow reverses those steps back to
 * GUI_1. Both set animActive, and LateUpdate then lerps Window between defaultPosition and
 * movePosition until AnimEnd snaps it to the end position. After a close, AnimEnd reports to
 * WindowManager, resumes a paused game, resets GameGUIController and hides this object.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// ゲーム用のウィンドウクラス
	/// </summary>
	public class GUI_Window_Game : GUI_Window
	{

		/// <summary>
		/// スライドするウィンドウ
		/// </summary>
		[SerializeField] GameObject Window;

		/// <summary>
		/// ゲーム用のUIコントローラ
		/// </summary>
		[SerializeField] GameGUIController GameGUIController;

		/// <summary>
		/// ブラーコントローラ
		/// </summary>
		[SerializeField] TextureRender BlurController;

		/// <summary>
		/// ゲームカメラ
		/// </summary>
		[SerializeField] Camera mainCam;

		/// <summary>
		/// ウィンドウがスライドするのに掛かる時間
		/// </summary>
		[SerializeField] float movetime;

		/// <summary>
		/// ウィンドウが移動する位置
		/// </summary>
		[SerializeField] Vector3 movePosition;

		/// <summary>
		/// ウィンドウが移動するAnimationCurve
		/// </summary>
		[SerializeField] AnimationCurve moveTimeCurve;

		/// <summary>
		/// ポーズ時におけるボタンの状態を管理するコンポーネント
		/// </summary>
		[SerializeField] PauseContetsController pausecont;

		/// <summary>
		/// スライダーが動いているかどうか
		/// </summary>
		private bool isSliderActive;

		/// <summary>
		/// アニメーションをしているか
		/// </summary>
		private bool animActive;

		/// <summary>
		/// アニメーション用のタイマー
		/// </summary>
		private float timer;

		/// <summary>
		/// スライドするウィンドウの初期位置
		/// </summary>
		private Vector3 defaultPosition;
		
		/// <summary>
		/// オプションのコントローラ
		/// </summary>
		public OptionControler opt;

		/// <summary>
		/// 一瞬フリーズを起こすのを防ぐため
		/// 十字キー連打時に移動速度を0にするかどうか
		/// </summary>
		private bool isMoveTimeZero;

		/// <summary>
		/// 移動スピードを0にします
		/// </summary>
		public void SetMoveZero()
		{
			// On the next LateUpdate with animActive set, the lerp is skipped and AnimEnd runs at
			// once, snapping to the end position; the flag is then cleared.
			isMoveTimeZero = true;
		}

		/// <summary>
		/// 初期処理
		/// </summary>
		void Awake()
		{
			gameObject.SetActive(false);
			// This layout position is the closed position that every slide starts from and returns
			// to.
			defaultPosition = Window.transform.localPosition;
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			// Ignores repeat calls while already open, which would otherwise replay the sound and
			// layer changes.
			if (!isSliderActive)
			{
				//パーティクルの非表示
				MonoSingleton<FeverEffectManager>.instance.NoDispEffect();

				base.DispWindow();
				isSliderActive = true;

				// 効果音の再生、スライダー音ないから専用ないと変
				Sound.SE.Play(SoundData.SE.ui_touch_enter_w_m_01, Vector3.zero,false);

				BlurController.IsPause = true;

				animActive = true;

				isActive = true;

				// ポーズ中はGUI_3でエフェクト出す
				MonoSingleton<FeverEffectManager>.instance.SetEffectExtemdLayer("GUI_3");
				// While paused, effects draw on GUI_3; CloseWindow moves them back to GUI_1,
				// passing 10 instead of 0 for the laser.
				MonoSingleton<FeverEffectManager>.instance.SetEffectLaserLayer("GUI_3",0);
				MonoSingleton<EraseEffectManager>.instance.SetLayer("GUI_3");
				MonoSingleton<GameManager>.instance.FeverGaugeContoroller.Eraseeffect.SetLayer("GUI_3");
			}
		}

		/// <summary>
		/// ウィンドウ閉じる
		/// </summary>
		public override void CloseWindow()
		{
			//パーティクル再表示
			MonoSingleton<FeverEffectManager>.instance.DispEffect();
			base.CloseWindow();
			// Clearing this makes LateUpdate use the reversed curve and makes AnimEnd take the
			// close branch.
			isSliderActive = false;

			// 効果音の再生、スライダー音ないから専用ないと変
			Sound.SE.Play(SoundData.SE.ui_touch_cancel_w_h_01, Vector3.zero,false);

			BlurController.ResetBlur();

			//Windowもどす
			animActive = true;

			//ポーズ時のボタンの状態をセットする
			pausecont.CurrentButtonOn();

			MonoSingleton<FeverEffectManager>.instance.SetEffectExtemdLayer("GUI_1");
			MonoSingleton<FeverEffectManager>.instance.SetEffectLaserLayer("GUI_1",10);
			MonoSingleton<EraseEffectManager>.instance.SetLayer("GUI_1");
			MonoSingleton<GameManager>.instance.FeverGaugeContoroller.Eraseeffect.SetLayer("GUI_1");
		}

		/// <summary>
		/// アニメーションのパラメータの操作をします
		/// </summary>
		/// <param name="name">設定するパラメータの名前</param>
		/// <param name="enable">パラメータに設定する値</param>
		private void SetAnimationbool(string name, bool enable)
		{
			Window.GetComponent<Animator>().SetBool(name, enable);
		}

		/// <summary>
		/// アニメーションのパラメータの操作をします
		/// </summary>
		/// <param name="name">設定するパラメータの名前</param>
		private void SetAnimationTrigger(string name)
		{
			Window.GetComponent<Animator>().SetTrigger(name);
		}

		/// <summary>
		/// アニメーション終了時に呼ばれます
		/// </summary>
		private void AnimEnd()
		{
			// With isSliderActive false, the animation that just ended was a close, so shutdown
			// finishes here; otherwise the window is pinned at movePosition.
			if (!isSliderActive)
			{
				isActive = true;

				// WindowManager hears of the completed close before the game is resumed, and
				// resuming happens only if PauseManager reports a pause.
				MonoSingleton<WindowManager>.instance.WindowCloseComplete();
				if (MonoSingleton<PauseManager>.instance.GetPause())
				{
					MonoSingleton<PauseManager>.instance.Resume();
				}

				GameGUIController.IsHelp = false;
				GameGUIController.IsPause = false;
				GameGUIController.Init();
				// Deactivating stops LateUpdate, and resetting the position makes the next open
				// start from defaultPosition.
				gameObject.SetActive(false);
				Window.transform.localPosition = defaultPosition;
			}
			else
			{
				Window.transform.localPosition = movePosition;
			}

			animActive = false;
			timer = 0f;
		}

		/// <summary>
		/// アニメーション開始
		/// </summary>
		private void AnimStart()
		{

		}

		private void LateUpdate()
		{
			if (animActive)
			{

				//lerpする処理
				if (timer < movetime && !isMoveTimeZero)
				{
					if (isSliderActive)
					{
						Window.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, moveTimeCurve.Evaluate(timer / movetime));
					}
					else
					{
						Window.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, 1.0f - moveTimeCurve.Evaluate(timer / movetime));
					}

					// The timer advances after positioning, so the final lerp frame samples below
					// 1, and AnimEnd sets the exact end position.
					timer = timer + Time.deltaTime;
				}
				else
				{
					//アニメーションの終了処理へ
					AnimEnd();
					isMoveTimeZero = false;
				}
			}
		}


	}

}
