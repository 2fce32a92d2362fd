// Stand-in for UnityEngine's Physics (Unity 4 API subset used by the game): queries only, over the enabled
// box and sphere colliders of active scene objects. A sweep misses colliders it starts inside, like Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			return Cast(ray.origin, 0f, ray.direction, distance, layerMask).Count > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return First(Cast(ray.origin, 0f, ray.direction, distance, layerMask), out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return First(Cast(origin, 0f, direction, distance, layerMask), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			return Cast(ray.origin, radius, ray.direction, distance, layerMask).Count > 0;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return First(Cast(origin, radius, direction, distance, layerMask), out hitInfo);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, distance, layerMask).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (c.Distance(position) <= radius)
					result.Add(c);
			return result.ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c && c.enabled && (layerMask & 1 << c.gameObject.layer) != 0)
					yield return c;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		// Hits of a sphere of radius r (0 for a ray) moved from o along dir up to distance, nearest first.
		static List<RaycastHit> Cast(Vector3 o, float r, Vector3 dir, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = dir.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				float t;
				if (Sweep(c, o, d, r, distance, out t))
				{
					RaycastHit hit = new RaycastHit();
					hit.point = c.ClosestPoint(o + d * t);
					hit.distance = t;
					hit.collider = c;
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Clips the path to the collider's bounds grown by r, then steps along it by the distance to the surface.
		static bool Sweep(Collider c, Vector3 o, Vector3 d, float r, float distance, out float t)
		{
			t = 0f;
			if (c.Distance(o) < r)
				return false;
			Bounds b = c.bounds;
			float t0 = 0f, t1 = distance;
			for (int i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(b.min, i) - r, hi = At(b.max, i) + r;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float ta = (lo - oi) / di, tb = (hi - oi) / di;
				t0 = Math.Max(t0, Math.Min(ta, tb));
				t1 = Math.Min(t1, Math.Max(ta, tb));
				if (t0 > t1)
					return false;
			}
			t = t0;
			for (int n = 0; n < 64 && t <= t1 + 1e-4f; n++)
			{
				float gap = c.Distance(o + d * t) - r;
				if (gap < 1e-4f)
					return true;
				t += gap;
			}
			return false;
		}

		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}
}
