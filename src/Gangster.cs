/*
 * Roof enemy that is never deactivated by the base removal, because ShouldRemove is false.
 * KnockOver counts the CRIMEFIGHTER achievement, plays the KO animation and removal sound, and
 * disables the collider so it cannot be hit again. PlayVictoryAnimation plays its win clip and
 * optional sound.
 */
using UnityEngine;

internal class Gangster : RoofObject
{
	public bool HasShield = false;
	public AudioClip VictorySound;
	
	public override void Init()
	{
		base.Init();
	}

	public override void Restart()
	{
		base.Restart();
		// Returns to idle in case a KO or victory animation was left playing.
		animation.Play("Idle");
	}

	protected override bool ShouldRemove ()
	{
		return false;
	}

	public void KnockOver()
	{
		PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.CRIMEFIGHTER);
		animation.CrossFade("KO");
		m_Collider.enabled = false;
		if(m_OnRemoveSoundClip != null)
		{
			audio.clip = m_OnRemoveSoundClip;
			audio.Play();
		}
	}

	public void PlayVictoryAnimation()
	{
		animation.CrossFade("Victory");
		if(VictorySound != null)
		{
			audio.clip = VictorySound;
			audio.Play();
		}
	}
}
