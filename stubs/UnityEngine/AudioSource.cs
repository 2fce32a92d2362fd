// Stand-in for UnityEngine's AudioSource and AudioClip (Unity 4 API subset used by the game). Silent: a source
// is playing until its clip's length has passed (Time.realtimeSinceStartup) or, looping, until Stop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool m_Playing;
		float m_ClipEnd;
		float m_ShotEnd = float.NegativeInfinity;

		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				return m_Playing && (loop || now < m_ClipEnd) || now < m_ShotEnd;
			}
		}

		public void Play()
		{
			m_Playing = clip != null;
			if (m_Playing)
				m_ClipEnd = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop()
		{
			m_Playing = false;
			m_ShotEnd = float.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				m_ShotEnd = System.Math.Max(m_ShotEnd, Time.realtimeSinceStartup + clip.length);
		}
	}
}
