// Stand-in for Unity's Random (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + s_Rng.Next(max - min);
			}
			if (max < min)
			{
				return min - s_Rng.Next(min - max);
			}
			return min;
		}

		public static float Range(float min, float max)
		{
			return min + (float)s_Rng.NextDouble() * (max - min);
		}
	}
}
