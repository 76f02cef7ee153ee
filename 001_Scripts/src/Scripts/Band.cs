/*
 * Scales this object once at start by the screen width over 640, so a 1280-pixel-wide screen
 * doubles its scale.
 */
using UnityEngine;

namespace draranor
{
	public class Band : MonoBehaviour {

		private const float baseScreenWidth = 640.0f;

		void Start () {
			float screenWidth = Screen.width;
			float scaleX = ( screenWidth / baseScreenWidth );
			
			transform.localScale *= scaleX;
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
