using UnityEngine;

namespace draranor
{
	/// <summary>
	/// リザルトウィンドウクラス
	/// </summary>
	public class GUI_Window_Result : GUI_Window_Slider
	{
		/// <summary>
		/// リザルトコントローラ
		/// </summary>
		public ResultController Cont;

		/// <summary>
		/// アニメーション終了
		/// </summary>
		public override void AnimEnd()
		{
			base.AnimEnd();
			if (isActive)
			{
				// ランクによって演出を変える
				Cont.PlayRankEffect(Cont.nowRank);
			}
			else
			{
				Cont.ResetRankEffect();
				MonoSingleton<PauseManager>.instance.UnLock();
			}
		}

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public override void DispWindow()
		{
			base.DispWindow();
			submit.PopupWindow.Instance.DisplayPopupWindow();
		}

	}

}
