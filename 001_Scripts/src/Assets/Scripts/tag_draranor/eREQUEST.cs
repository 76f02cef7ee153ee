using UnityEngine;

namespace draranor
{
	enum eREQUEST
	{
		NULL = 0,							//	送信要求無し
		NORMAL,								//	通常
		WARNING,							//	要警告
	}
}
