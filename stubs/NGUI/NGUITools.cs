// Stand-in for NGUI 2.x's NGUITools: PlaySound, through one shared AudioSource.
using UnityEngine;

public static class NGUITools
{
	static AudioSource m_Source;

	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (clip == null) return null;
		if (!m_Source) m_Source = new GameObject("NGUITools Sound").AddComponent<AudioSource>();
		m_Source.pitch = pitch;
		m_Source.PlayOneShot(clip, volume);
		return m_Source;
	}
}
