// Stand-in for Unity's API (not Unity): Random, one seeded System.Random for the whole game.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(System.Environment.TickCount);

		// Setting the seed restarts the sequence (tests set it for repeatable runs).
		public static int seed { set { rng = new System.Random(value); } }

		// 0..1, both ends included.
		public static float value { get { return rng.Next() / (float)(int.MaxValue - 1); } }

		// min included, max excluded; min when the range is empty.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
