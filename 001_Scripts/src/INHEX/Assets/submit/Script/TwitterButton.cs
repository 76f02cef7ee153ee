/*
 * Handles the OnTap message, which GUI_Button sends after a completed tap. It posts the current
 * score with fixed promotional text through TwitterUtility and logs the same text.
 */
using UnityEngine;
using draranor;

namespace submit
{
	public class TwitterButton : MonoBehaviour
	{
		void OnTap()
		{
			// A review popup already on screen swallows the tap, and a pending one is cancelled
			// before posting.
			if (PopupWindow.Instance)
			{
				if( PopupWindow.Instance.IsPopupWindow() )
				{
					return;
				}
				PopupWindow.Instance.StopPopupWindow();
			}

			string tweerText = "無料アプリ「INHEX」で" + ScoreManager.instance.GetScore()
			                   + "点を獲得しました。\n"
			                   + "スタイリッシュなエンドレス系パズルゲーム「INHEX」のDLはこちら！→\n"
			                   + "http://game.example/app/ "
			                   + "#あそびラボ"
			                   + " #INHEX"
			                   + " #GAMESTUDIO";

			TwitterUtility.tweet(tweerText);
			Debug.Log(tweerText);
		}
	}
}
