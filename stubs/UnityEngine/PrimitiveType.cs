// Stand-in for UnityEngine's PrimitiveType (Unity 4), used with GameObject.CreatePrimitive.
namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4 }
}
