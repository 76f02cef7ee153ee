/*
 * Game content items: HELP is zero and PAUSE is one.
 */
using UnityEngine;

namespace draranor
{
	public enum eGAMECONTENTS
	{
		HELP,						//	ゲーム説明
		PAUSE,						//	ポーズ
	};
}
