/*
 * Sizes the attached orthographic camera from the screen's width and height against a
 * 640-pixel-wide, 732-pixel-high reference.
 */
using UnityEngine;

namespace draranor
{
	public class BandCamera : MonoBehaviour {
		private const float baseScreenWidth = 640.0f;
		private const float baseCamaraSize = 760.0f;

		void Start () {
			float screenWidth = Screen.width;
			float scaleX = ( baseScreenWidth / screenWidth );
			
			gameObject.GetComponent<Camera>().orthographicSize = baseCamaraSize * scaleX;
			// Example: at 1280x732, 760 * 0.5 * 1 = 380.
			gameObject.GetComponent<Camera>().orthographicSize *= Screen.height / 732.0f;
		}

		// Update is called once per frame
		void Update () {
		
		}
	}
}
