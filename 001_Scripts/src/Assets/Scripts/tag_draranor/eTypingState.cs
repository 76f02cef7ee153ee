/*
 * Typing states from zero: Wait, Move, InGame, then OutGame.
 */
using UnityEngine;

namespace draranor
{
	public enum eTypingState 
	{
		Wait = 0,
		Move,
		InGame,
		OutGame,
	};
}
