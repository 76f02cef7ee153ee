/*
 * Two norma effect states: Wait at zero, then Anim.
 */
using UnityEngine;

namespace draranor
{
	public enum eNormaEffectState 
	{
		Wait = 0,
		Anim,
	};
}
