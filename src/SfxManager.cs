using UnityEngine;

/// <summary>
/// Plays sound effects at the volume set in the options menu.
/// </summary>
public static class SfxManager
{
	public static float m_fCrtSfxVolume = 1f;

	/// <summary>
	/// Plays the source's own clip, e.g. a loop such as running or sirens.
	/// </summary>
	public static void PlaySfx(AudioSource a_Source)
	{
		a_Source.volume = m_fCrtSfxVolume;
		a_Source.Play();
	}

	public static void PlaySfx(AudioSource a_Source, AudioClip a_Clip)
	{
		a_Source.PlayOneShot(a_Clip, m_fCrtSfxVolume);
	}
}
