// Stand-in for UnityEngine's Gizmos (Unity 4 API subset used by the game): editor drawing, a no-op here.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
