using UnityEngine;

namespace draranor
{
	/// <summary>
	/// タイトルウィンドウクラス
	/// (オプション・ランキング・ヘルプをスライダーに載せて出す)
	/// </summary>
	public class GUI_Window_Title : GUI_Window
	{
		/// <summary>
		/// タイトルのコンテンツを切り替えるコンポーネント
		/// </summary>
		[SerializeField] TitleContetsController TitleCont;

		/// <summary>
		/// コンテンツを載せてスライドするウィンドウ
		/// </summary>
		[SerializeField] GameObject Slider;

		/// <summary>
		/// スライダーがスライドするのに掛かる時間
		/// </summary>
		[SerializeField] float movetime;

		/// <summary>
		/// スライダーが移動する位置
		/// </summary>
		[SerializeField] Vector3 movePosition;

		/// <summary>
		/// スライダーが移動するAnimationCurve
		/// </summary>
		[SerializeField] AnimationCurve moveTimeCurve;

		/// <summary>
		/// 今表示しているコンテンツ
		/// </summary>
		private GameObject currentContent;

		/// <summary>
		/// スライダーが開いているか
		/// </summary>
		private bool isSliderOpen;

		/// <summary>
		/// アニメーションをしているか
		/// </summary>
		private bool animActive;

		/// <summary>
		/// アニメーション用のタイマー
		/// </summary>
		private float timer;

		/// <summary>
		/// スライダーの初期位置
		/// </summary>
		private Vector3 defaultPosition;

		/// <summary>
		/// スタート
		/// </summary>
		protected override void Start()
		{
			base.Start();
			defaultPosition = Slider.transform.localPosition;
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			base.DispWindow();
			isActive = true;
		}

		/// <summary>
		/// ウィンドウ閉じる(ゲーム開始時)
		/// </summary>
		public override void CloseWindow()
		{
			base.CloseWindow();
			isActive = false;
			MonoSingleton<WindowManager>.instance.WindowCloseComplete();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// スライダーを開いてコンテンツを切り替えます(Btn_SliderOpenから)
		/// 同じコンテンツをもう一度押すと閉じるボタン経由でCloseSliderが呼ばれます
		/// </summary>
		/// <param name="content">表示するコンテンツ</param>
		public void ChangeContent(eTITLECONTENTS content)
		{
			if (!isSliderOpen)
			{
				isSliderOpen = true;
				animActive = true;
			}
			currentContent = TitleCont.ChangeContent(content, currentContent);
		}

		/// <summary>
		/// スライダーを閉じます(閉じるボタン(Btn_SliderClose)から)
		/// </summary>
		void CloseSlider()
		{
			isSliderOpen = false;
			animActive = true;
			TitleCont.ReturnButtonColor();
		}

		void LateUpdate()
		{
			if (animActive)
			{
				//lerpする処理
				if (timer < movetime)
				{
					if (isSliderOpen)
					{
						Slider.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, moveTimeCurve.Evaluate(timer / movetime));
					}
					else
					{
						Slider.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, 1.0f - moveTimeCurve.Evaluate(timer / movetime));
					}

					timer = timer + Time.deltaTime;
				}
				else
				{
					Slider.transform.localPosition = isSliderOpen ? movePosition : defaultPosition;
					animActive = false;
					timer = 0f;
				}
			}
		}
	}

}
