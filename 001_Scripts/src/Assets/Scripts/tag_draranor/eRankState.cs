/*
 * Rank display states: Wait at zero, then Apear and Kirarin.
 */
using UnityEngine;

namespace draranor
{
	public enum eRankState 
	{
		Wait = 0,
		Apear,
		Kirarin,
	};
}
