using UnityEngine;

namespace draranor
{
	/// <summary>
	/// ポーズ中のブラー
	/// (ブラーを描くのはレンダラー側の仕事で、ここでは作り直していない)
	/// </summary>
	public class TextureRender : MonoBehaviour
	{
		/// <summary>
		/// ポーズ中か(ブラーをかけるか)
		/// </summary>
		public bool IsPause;

		/// <summary>
		/// ブラーを解除
		/// </summary>
		public void ResetBlur()
		{
			IsPause = false;
		}
	}

}
