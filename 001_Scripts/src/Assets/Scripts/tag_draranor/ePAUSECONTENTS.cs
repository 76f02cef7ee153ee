/*
 * Pause menu items; MAX is two, the count of real items.
 */
using UnityEngine;

namespace draranor
{
	public enum ePAUSECONTENTS 
	{
		HELP,						//	操作説明
		OPTION,						//	オプション
		MAX,					
	};
}
