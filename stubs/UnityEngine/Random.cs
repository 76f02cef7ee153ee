// Part of the stand-in for the Unity engine (not Unity itself): Random, with Unity 4's settable `seed`.

namespace UnityEngine
{
	public static class Random
	{
		static readonly object gate = new object();
		static int currentSeed = System.Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);

		// Setting it starts the sequence again from that seed.
		public static int seed
		{
			get { lock (gate) { return currentSeed; } }
			set { lock (gate) { currentSeed = value; rng = new System.Random(value); } }
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { lock (gate) { return (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }
		}

		// min included, max excluded; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			lock (gate) { return rng.Next(min, max); }
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
