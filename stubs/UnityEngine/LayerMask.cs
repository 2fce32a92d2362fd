// Stand-in for UnityEngine's LayerMask (Unity 4 API subset used by the game): bit 1 << layer per layer.
namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}
}
