using UnityEngine;

namespace draranor
{
	/// <summary>
	/// 固定ウィンドウクラス
	/// </summary>
	public class GUI_Window_Fix : GUI_Window
	{

		void Awake()
		{
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			base.DispWindow();
			//固定ウィンドウは表示時にSceneも同時にアクティブにする
			gameObject.SetActive(true);
			TargetScene.SetActive(true);
		}

		/// <summary>
		/// ウィンドウ閉じる
		/// </summary>
		public override void CloseWindow()
		{
			base.CloseWindow();
		}
	}
}
