/*
 * Plays one of three clips on the attached audio source and switches with a fade: volume drops by
 * one per second to zero, the new clip starts silent, and Update raises it by one per second back
 * up to the stored volume.
 */
using UnityEngine;

class MusicPlayer : MonoBehaviour
{
	public AudioClip MenuMusic;
	public AudioClip InGameMusic;
	public AudioClip EndScreenMusic;
    
    public float CurrentVolume
    {
        get { return m_fCrtVolume; }
        set
        {
            m_fCrtVolume = Mathf.Clamp01(value);
            audio.volume = m_fCrtVolume;
        }
    }

	private MusicTypes m_ChangeTo;
	
	private float m_FadeValue;
	private bool m_IsChangingMusic;

    private float m_fCrtVolume;
	
	void Awake()
	{
        m_fCrtVolume = audio.volume;
		m_FadeValue = m_fCrtVolume;
	}
	
	public void ChangeMusic(MusicTypes aMusicTypeToChangeTo)
	{
		// With no clip yet the music starts at once without fading.
		if(audio.clip == null)
		{
			m_ChangeTo = aMusicTypeToChangeTo;
			ActivateMusic(aMusicTypeToChangeTo, m_fCrtVolume);
			return;
		}
		
		// A request for the type already playing or pending is ignored.
		if(m_ChangeTo == aMusicTypeToChangeTo)
		{
			return;
		}

        m_IsChangingMusic = true;
		// The fade starts no higher than the current volume, so at 0.6 it takes 0.6 seconds out
		// and 0.6 seconds back in.
		m_FadeValue = Mathf.Min(m_FadeValue, m_fCrtVolume);
		m_ChangeTo = aMusicTypeToChangeTo;	
		
	}
	
	private void ActivateMusic(MusicTypes aType, float aVolume)
	{
		audio.Stop();	
		audio.volume = aVolume;
		switch(aType)
		{
		case MusicTypes.MenuMusic:
				audio.clip = MenuMusic;
			break;
		case MusicTypes.InGameMusic:
				audio.clip = InGameMusic;
			break;
		case MusicTypes.EndScreenMusic:
			audio.clip = EndScreenMusic;
			break;
		}
		
		audio.Play();
	}
	
	void Update()
	{
		if (m_IsChangingMusic == true)
		{
			m_FadeValue -= Time.deltaTime;
			audio.volume = m_FadeValue;
			
			if (m_FadeValue <= 0f)
			{
				ActivateMusic(m_ChangeTo, 0.0f);
				m_IsChangingMusic = false;
			}
		}
        else if (m_FadeValue < m_fCrtVolume)
        {
            m_FadeValue += Time.deltaTime;
            m_FadeValue = Mathf.Min(m_FadeValue, m_fCrtVolume);
			audio.volume = m_FadeValue;
        }

	}

	public void ChangePitch(float aPitch)
	{
		audio.pitch = aPitch;
	}
}
