using UnityEngine;

namespace draranor
{
	public enum eSCENES 
	{
		PAUSE,						//	ポーズ
		OPTION,						//	オプション
		RANKING,					//	ランキング
		RESULT,						//	リザルト
		TITLE,						//	タイトル
		GAME,						//	ゲーム
		HELP,						//	ヘルプ

		RETRYDIALOG,				//	リトライ確認ダイアログ
		TITLEDIALOG,				//	タイトル確認ダイアログ
	};
}
