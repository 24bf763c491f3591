// Stand-in for the Unity engine: Random (backed by System.Random).
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// A float between 0 and 1, both included.
		public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			if (min < max) return s_Rng.Next(min, max);
			if (min > max) return s_Rng.Next(max + 1, min + 1);
			return min;
		}
	}
}
