/*
 * Six directions, numbered zero to five from RightDown to Down.
 */
using UnityEngine;

namespace draranor
{
	public enum eDir 
	{
		RightDown = 0,
		RightUp,
		UP,
		LeftUp,
		LeftDown,
		Down,
	};
}
