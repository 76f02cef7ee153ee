using UnityEngine;

namespace draranor
{
	public enum eTITLECONTENTS
	{
		OPTION,						//	オプション
		RANKING,					//	ランキング
		HELP,						//	操作説明
		MAX,						
	};
}
