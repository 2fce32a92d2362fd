// Stand-in for UnityEngine's ParticleSystem (Unity 4 API subset used by the game). No particles: a played system
// is alive for its duration (Time.time), or until stopped when it loops.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float duration = 1f;
		public bool loop;
		float m_End = float.NegativeInfinity;

		public bool isPlaying { get { return Time.time < m_End; } }

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.isPlaying)
					return true;
			return false;
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				p.m_End = p.loop ? float.PositiveInfinity : Time.time + p.duration;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				p.m_End = float.NegativeInfinity;
		}

		public void Clear(bool withChildren = true) { Stop(withChildren); }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}
	}
}
