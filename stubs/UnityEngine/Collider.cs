// Stand-in for UnityEngine's Collider, BoxCollider and SphereCollider (Unity 4 API subset used by the game).
// World shapes are axis-aligned: position plus center times scale; rotation is ignored.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		/// <summary>
		/// Unity's Collider.enabled is a property; in this stub it is a plain field.
		/// </summary>
		public bool enabled = true;

		public abstract Bounds bounds { get; }

		// Signed distance from p to the surface (negative inside).
		internal abstract float Distance(Vector3 p);
		// Nearest surface point to p, for p outside.
		internal abstract Vector3 ClosestPoint(Vector3 p);

		internal Vector3 LossyScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent)
				s = Vector3.Scale(s, t.localScale);
			return s;
		}

		internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(center, LossyScale()); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = LossyScale();
				return new Bounds(WorldCenter(center), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), size.z * Math.Abs(s.z)));
			}
		}

		internal override float Distance(Vector3 p)
		{
			Bounds b = bounds;
			Vector3 q = new Vector3(Math.Abs(p.x - b.center.x) - b.extents.x, Math.Abs(p.y - b.center.y) - b.extents.y, Math.Abs(p.z - b.center.z) - b.extents.z);
			Vector3 o = new Vector3(Math.Max(q.x, 0f), Math.Max(q.y, 0f), Math.Max(q.z, 0f));
			return o.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0f);
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 mn = bounds.min, mx = bounds.max;
			return new Vector3(Mathf.Clamp(p.x, mn.x, mx.x), Mathf.Clamp(p.y, mn.y, mx.y), Mathf.Clamp(p.z, mn.z, mx.z));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius()
		{
			Vector3 s = LossyScale();
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		public override Bounds bounds { get { float d = WorldRadius() * 2f; return new Bounds(WorldCenter(center), new Vector3(d, d, d)); } }

		internal override float Distance(Vector3 p) { return (p - WorldCenter(center)).magnitude - WorldRadius(); }

		internal override Vector3 ClosestPoint(Vector3 p) { Vector3 c = WorldCenter(center); return c + (p - c).normalized * WorldRadius(); }
	}
}
