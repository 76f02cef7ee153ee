/*
 * Scrolls CreditText upward at MoveSpeed units per second and puts it back at Min_Height once it
 * reaches Max_Height, looping the credits.
 */
using UnityEngine;

namespace draranor
{
	public class sub_CreditController : MonoBehaviour
	{
		public float Max_Height;
		public float Min_Height;
		public float MoveSpeed;
		public GameObject CreditText;
		private Vector3 nowPos = Vector3.zero;

		// Use this for initialization
		void Start ()
		{
			ResetCreditPosition ();
			// Copied after the reset, so x and z stay 0 and later frames only change y.
			nowPos = CreditText.transform.localPosition;
	
		}
	
		// Update is called once per frame
		void Update ()
		{

			nowPos.y += MoveSpeed * Time.deltaTime;
			CreditText.transform.localPosition = nowPos;
			if (nowPos.y >= Max_Height) {
				nowPos.y = Min_Height;
			}
		}

		public void ResetCreditPosition()
		{
			CreditText.transform.localPosition = new Vector3(0, Min_Height, 0);
			nowPos.y = Min_Height;
		}
	}
}
