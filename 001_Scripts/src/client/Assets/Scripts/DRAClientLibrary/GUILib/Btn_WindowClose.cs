using UnityEngine;

namespace draranor
{
	/// <summary>
	/// ウィンドウボタン
	/// </summary>
	public class Btn_WindowClose : MonoBehaviour
	{
		public WindowManager windowmanager;

		/// <summary>
		/// タップ時の挙動
		/// </summary>
		public void OnTap()
		{
			windowmanager.CloseWindow();
		}
	}

}
