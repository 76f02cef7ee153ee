/*
 * Background states; Wait is zero, then Animation, Next and LevelUp.
 */
using UnityEngine;

namespace draranor
{
	public enum eBackGroundState 
	{
		Wait = 0,
		Animation,
		Next,
		LevelUp,
	};
}
