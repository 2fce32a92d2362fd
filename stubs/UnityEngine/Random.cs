// Stand-in for UnityEngine's Random (Unity 4 API subset used by the game; seedable).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();
		static int s_Seed;

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rng = new System.Random(value); } }
		public static float value { get { return (float)s_Rng.NextDouble(); } }

		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		/// <summary>
		/// Never returns max itself, unlike Unity's float Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Rng.NextDouble(); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
