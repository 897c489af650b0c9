// Stands in for the engine's UnityEngine.Random (one shared generator, seeded anew at each start).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _rng = new System.Random();

		// min included, max excluded; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return _rng.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			float t = _rng.Next(0, 0x1000001) / (float)0x1000000;
			return min + (max - min) * t;
		}
	}
}
