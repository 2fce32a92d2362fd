using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small shared helpers: hierarchy searches, particle control and random values. The particle
/// helpers act on every ParticleSystem under the given transform and do nothing for null.
/// </summary>
public static class Helper
{
	/// <summary>
	/// Like NGUI_Utility.FindChildObjectIncludeInactive, but returns the Transform, or null.
	/// </summary>
	public static Transform FindChildTransformIncludeInactive(GameObject a_Parent, string a_ChildName)
	{
		foreach (Transform transform in a_Parent.GetComponentsInChildren<Transform>(true))
		{
			if (transform.name == a_ChildName)
			{
				return transform;
			}
		}
		return null;
	}

	private static ParticleSystem[] Particles(Transform a_Root)
	{
		return a_Root == null ? new ParticleSystem[0] : a_Root.GetComponentsInChildren<ParticleSystem>(true);
	}

	public static List<float> GetStartSizesOnAllParticles(Transform a_Root)
	{
		List<float> sizes = new List<float>();
		foreach (ParticleSystem particles in Particles(a_Root))
		{
			sizes.Add(particles.startSize);
		}
		return sizes;
	}

	public static void StartAllParticlesOnComponent(Transform a_Root)
	{
		foreach (ParticleSystem particles in Particles(a_Root))
		{
			particles.Play();
		}
	}

	/// <summary>
	/// Sets the start sizes in the order GetStartSizesOnAllParticles read them, then plays.
	/// </summary>
	public static void StartAllParticlesOnComponentWithSizes(Transform a_Root, List<float> a_Sizes)
	{
		ParticleSystem[] particles = Particles(a_Root);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].startSize = a_Sizes[i];
			particles[i].Play();
		}
	}

	public static void StopAllParticlesOnComponent(Transform a_Root)
	{
		foreach (ParticleSystem particles in Particles(a_Root))
		{
			particles.Stop();
		}
	}

	/// <summary>
	/// Stops the systems and clears the particles already alive.
	/// </summary>
	public static void RemoveAllParticlesOnComponent(Transform a_Root)
	{
		foreach (ParticleSystem particles in Particles(a_Root))
		{
			particles.Stop();
			particles.Clear();
		}
	}

	public static bool AreParticlesActiveOnComponent(Transform a_Root)
	{
		foreach (ParticleSystem particles in Particles(a_Root))
		{
			if (particles.IsAlive())
			{
				return true;
			}
		}
		return false;
	}

	public static void DestroyAllChildren(Transform a_Parent)
	{
		foreach (Transform child in a_Parent)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Random value in [a_Min, a_Max); Random.value may be 1, which counts as 0 here.
	/// </summary>
	public static float GetRandomFloat(float a_Min, float a_Max)
	{
		float value = Random.value;
		return a_Min + (value < 1f ? value : 0f) * (a_Max - a_Min);
	}

	public static Color GetRandomColor()
	{
		return new Color(Random.value, Random.value, Random.value);
	}

	public static bool IsMobileAndHasInternet()
	{
		return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			&& Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Removes MongoBalls' spheres: one second fades every sphere out (alpha 0.5 drops 1.75 a
	/// second), so UpdateBalls destroys them all.
	/// </summary>
	public static void ClearBallz()
	{
		MongoBalls.UpdateBalls(1f);
	}
}
