// Part of the stand-in for the Unity engine (not Unity itself): a rotation kept as its Euler angles in degrees.
// The game only turns things around z; x and y are kept as given.

namespace UnityEngine
{
	public struct Quaternion
	{
		float ex;
		float ey;
		float ez;


		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			q.ex = Wrap(x);
			q.ey = Wrap(y);
			q.ez = Wrap(z);
			return q;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Each angle in [0, 360).
		public Vector3 eulerAngles
		{
			get { return new Vector3(ex, ey, ez); }
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			if (angle < 0f)
			{
				angle += 360f;
			}
			return angle >= 360f ? 0f : angle;
		}
	}
}
