/*
 * Internal enum for page buttons; NEXT is zero, BACK is one.
 */
using UnityEngine;

namespace draranor
{
	enum ePAGEBUTTON
	{
		NEXT = 0,						//	NEXTボタン
		BACK,							//	バックボタン
	};
}
