using UnityEngine;

namespace draranor
{
	/// <summary>
	/// フィーバーゲージ
	/// </summary>
	public class FeverGuage : MonoBehaviour
	{

		/// <summary>
		/// フィーバーゲージの制限値
		/// </summary>
		public int FeverLimit;

		/// <summary>
		/// 画像
		/// </summary>
		[SerializeField]
		Sprite feverSprite;

		/// <summary>
		/// 今現在のカウント
		/// </summary>
		public int nowcount;

		/// <summary>
		/// フィーバー有効かどうか
		/// </summary>
		public bool IsFever;

		public EraseEffect Eraseeffect;

		/// <summary>
		/// 数字を表示するクラス(桁固定)
		/// </summary>
		[SerializeField]
		NumberDisplay_Fix limitDisplay;

		/// <summary>
		/// フィーバーゲージの六角形
		/// </summary>
		[SerializeField]
		SpriteRenderer FeverHexsa;

		private int nowColor;

		/// <summary>
		/// Use this for initialization
		/// </summary>
		void Start()
		{

		}

		/// <summary>
		/// フィーバーゲージを設定します
		/// </summary>
		/// <param name="limit">限界数</param>
		/// <param name="color">色</param>
		public void SetFever(int limit,int color)
		{
			IsFever = false;
			FeverLimit = limit;
			nowcount = limit;
			limitDisplay.SetDisp(FeverLimit);
			nowColor = color;
			FeverHexsa.sprite = MonoSingleton<PuzzleManager>.instance.GetSprite(color);
		}

		/// <summary>
		/// フィーバーゲージの色を設定します。
		/// </summary>
		/// <param name="color">色</param>
		public void SetFeverColor(int color)
		{
			nowColor = color;
			FeverHexsa.sprite = MonoSingleton<PuzzleManager>.instance.GetSprite(color);
		}

		/// <summary>
		/// フィーバーゲージの残りカウントを設定します
		/// </summary>
		/// <param name="count">0より大きければカウント更新,0以下ならフィーバーに</param>
		public void AddFever(int count)
		{
			if (count > 0)
			{
				nowcount = count;
			}
			else
			{
				//フィーバー状態に
				nowcount = count;
				IsFever = true;
			}
		}

		/// <summary>
		/// フィーバーゲージのエフェクトを再生します
		/// </summary>
		public void PlayEffect()
		{
			Eraseeffect.Reset(Vector3.zero,nowColor);
			Sound.SE.PlayByOrder(SoundData.SE.fx_shining_w_m_01, Vector2.zero, -1);
			limitDisplay.SetDisp(nowcount);
		}

		/// <summary>
		/// フィーバーゲージの容量を書き換えます
		/// </summary>
		public void SetLimitDisp(int limit)
		{
			limitDisplay.SetDisp(limit);
		}


	}

}
