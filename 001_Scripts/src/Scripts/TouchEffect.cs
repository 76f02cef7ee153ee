/*
 * On each left mouse press, moves the particle effect to the pressed point in GUI-camera world
 * space, shifted by offsetZ, and replays it.
 */
using UnityEngine;

namespace draranor
{
	public class TouchEffect : MonoBehaviour {

		public Camera guiCamera;
		public GameObject touchEffect;
		private ParticleSystem    touchSys;
		public float offsetZ;
		

		void Start () {
			touchSys = touchEffect.GetComponent<ParticleSystem>();
		}
		
		// Update is called once per frame
		void Update () {
			if(Input.GetMouseButtonDown(0)){
				// mousePosition has z 0, so the point lies on the camera's plane before offsetZ is
				// added.
				Vector3 pos = guiCamera.ScreenToWorldPoint(Input.mousePosition);
				pos += new Vector3(0,0,offsetZ);
				touchEffect.transform.position = pos;
				touchSys.Play();
			}
		}
	}
}
