/*
 * Rotates the object -3 degrees about its local Z axis every frame.
 */
using UnityEngine;

namespace submit
{
	public class Rot : MonoBehaviour 
	{
		void Update () 
		{
			transform.Rotate(Vector3.forward * -3f);

		}
	}
}
