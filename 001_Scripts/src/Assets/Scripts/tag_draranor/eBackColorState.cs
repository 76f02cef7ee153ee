/*
 * Back-color states; Wait is zero, and later values count up.
 */
using UnityEngine;

namespace draranor
{
	public enum eBackColorState
	{
		Wait = 0,
		Animation,

		Extra,
		ExtraBack, 
	};
}
