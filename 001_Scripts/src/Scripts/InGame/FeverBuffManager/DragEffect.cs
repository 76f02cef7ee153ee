/*
 * Moves a particle emitter to the mouse and emits while the left button is held; after start, and
 * again after each release, it stays idle until waitTime seconds pass.
 */
using UnityEngine;

namespace draranor
{
	public class DragEffect : MonoBehaviour {

		public Camera guiCamera;
		public GameObject dragEffect;
		public ParticleSystem dragSys;
		public float offsetZ;

		public float waitTime;
		private float timer;

		// Use this for initialization
		void Start () {
			timer =0;
			dragSys = dragEffect.GetComponent<ParticleSystem>();
			dragSys.Play();
		}
		
		// Update is called once per frame
		void Update () {
			timer += Time.deltaTime;
			if(timer<waitTime)
			{
				return;
			}
			if (Input.GetMouseButtonUp(0))
			{
				timer = 0.0f;
			}
			if(Input.GetMouseButton(0))
			{
				dragSys.enableEmission=true;

				Vector3 mPos = guiCamera.ScreenToWorldPoint(Input.mousePosition);
				// Adds offsetZ to the depth that ScreenToWorldPoint returns.
				mPos += new Vector3(0.0f, 0.0f, offsetZ);
				transform.position = mPos;
			} 
			else
			{
				dragSys.enableEmission = false;
			}
		}
	}
}
