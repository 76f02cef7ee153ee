/*
 * Slides a panel between its starting local position and movePosition as the window opens or
 * closes. DispWindow and CloseWindow set isActive to choose the direction, then start the
 * animation. LateUpdate advances timer through moveTimeCurve until timer reaches movetime, then
 * calls AnimEnd to snap the panel to its end point. On a close, AnimEnd also reports completion to
 * WindowManager and deactivates the object.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// スライドして出入りするウィンドウクラス
	/// </summary>
	public class GUI_Window_Slider : GUI_Window
	{
		/// <summary>
		/// スライドするウィンドウ
		/// </summary>
		[SerializeField] protected GameObject Window;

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
		/// スタート
		/// </summary>
		protected override void Start()
		{
			base.Start();
			// Captured once in Start as the closed position; every slide lerps from here and every
			// close ends here.
			defaultPosition = Window.transform.localPosition;
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			base.DispWindow();
			isActive = true;
			animActive = true;
		}

		/// <summary>
		/// ウィンドウ閉じる
		/// </summary>
		public override void CloseWindow()
		{
			base.CloseWindow();
			isActive = false;
			animActive = true;
		}

		/// <summary>
		/// 閉じるボタン(Btn_SliderClose)から呼ばれます
		/// </summary>
		void CloseSlider()
		{
			CloseWindow();
		}

		/// <summary>
		/// スライド終了時に呼ばれます
		/// </summary>
		public virtual void AnimEnd()
		{
			if (isActive)
			{
				Window.transform.localPosition = movePosition;
			}
			else
			{
				Window.transform.localPosition = defaultPosition;
				MonoSingleton<WindowManager>.instance.WindowCloseComplete();
				gameObject.SetActive(false);
			}
		}

		void LateUpdate()
		{
			if (animActive)
			{
				//lerpする処理
				if (timer < movetime)
				{
					if (isActive)
					{
						Window.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, moveTimeCurve.Evaluate(timer / movetime));
					}
					else
					{
						// Closing runs the same curve backwards. At timer 0 the factor is 1 -
						// curve(0), so with a curve going from 0 to 1 the panel starts at
						// movePosition and ends at the start position.
						Window.transform.localPosition = Vector3.Lerp(defaultPosition, movePosition, 1.0f - moveTimeCurve.Evaluate(timer / movetime));
					}

					timer = timer + Time.deltaTime;
				}
				else
				{
					//アニメーションの終了処理へ
					animActive = false;
					// Resetting here lets the next open or close start from the beginning of the
					// curve.
					timer = 0f;
					AnimEnd();
				}
			}
		}
	}

}
