/*
 * Forwards left and right swipes to target as PageDown and PageUP messages.
 */
using UnityEngine;

namespace draranor
{
	public class PageSwipe : MonoBehaviour
	{

		[SerializeField]
		GameObject target;

		void SwipeLeft()
		{
			target.SendMessage ("PageDown");
		}

		void SwipeRight()
		{
			target.SendMessage ("PageUP");
		}
	}

}
