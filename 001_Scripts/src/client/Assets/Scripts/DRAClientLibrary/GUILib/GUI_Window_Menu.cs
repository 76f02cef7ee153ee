using UnityEngine;

namespace draranor
{
	/// <summary>
	/// メニューウィンドウクラス
	/// </summary>
	public class GUI_Window_Menu : GUI_Window
	{
		/// <summary>
		/// スライドするウィンドウ
		/// </summary>
		[SerializeField]
		protected GameObject Window;

		/// <summary>
		/// ポーズ時のボタン状態
		/// </summary>
		[SerializeField] protected PauseContetsController Pausecont;

		/// <summary>
		/// Start method
		/// </summary>
		protected override void Start()
		{
			base.Start();
			gameObject.SetActive(false);
			TargetScene.SetActive(false);
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			base.DispWindow();
			Pausecont.CurrentButtonOff();
			isActive = true;
			MaskFadeIn(MaskFadeTime, AnimStart);
		}

		/// <summary>
		/// ウィンドウ閉じる
		/// </summary>
		public override void CloseWindow()
		{
			base.CloseWindow();
			isActive = false;
			TargetScene.SetActive(false);
			AnimStart(false);
		}

		/// <summary>
		/// アニメーション終了時に呼ばれます
		/// </summary>
		public void AnimEnd()
		{
			if (isActive)
			{
				TargetScene.SetActive(true);
			}
			else
			{
				MaskFadeOut(MaskFadeTime, CloseComp);
				Pausecont.CurrentButtonOn();
				if (MonoSingleton<GameManager>.instance.isRetry)
				{
					MonoSingleton<PauseManager>.instance.UnLock();
				}

			}
		}

		/// <summary>
		/// アニメーション開始
		/// </summary>
		private void AnimStart()
		{
			Window.GetComponent<Animator>().SetBool("IsOpen", isActive);
		}

		/// <summary>
		/// アニメーション開始
		/// </summary>
		/// <param name="enable">有効状態</param>
		private void AnimStart(bool enable)
		{
			Window.GetComponent<Animator>().SetBool("IsOpen", enable);

		}

		/// <summary>
		/// ウィンドウを閉じるときに呼ばれるメソッド
		/// </summary>
		private void CloseComp()
		{
			MonoSingleton<WindowManager>.instance.WindowCloseComplete();
		}
	}

}
