/*
 * Declares a parameterless, void-returning delegate type for plain callbacks.
 */
using UnityEngine;

namespace draranor
{
	public delegate void SimpleCallback();
}
