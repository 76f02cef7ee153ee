/*
 * Enums for result ranks, light or color, and blend style.
 */
using UnityEngine;

namespace draranor
{
	public enum RESULTRANK
	{
		D = 0,
		C,
		B,
		A,
		S,
		SS,
		SSS,
		/// <summary>
		/// Seven, one past SSS.
		/// </summary>
		MAX,
	}

	[System.Serializable]
	public enum ColorType
	{
		LIGHT = 0,
		COLOR,
	}

	[System.Serializable]
	public enum MixType
	{
		MIXED = 0,
		GRADATION,			//	グラデーション
	}
}
