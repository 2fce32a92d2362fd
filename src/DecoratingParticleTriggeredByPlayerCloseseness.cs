/*
 * Decoration that reacts once, when it comes within ClosesenessRequired of x = 9.1. It can stop
 * its StartEffects particles, then starts its TriggeredEffects particles, plays the removal clip
 * and increments the CATLOVER achievement. Init finds both child effect groups and stops them.
 * Restart re-arms the trigger and restarts the start effects. StartRemove is overridden to do
 * nothing, so the base removal never hides it.
 */
using UnityEngine;

class DecoratingParticleTriggeredByPlayerCloseseness  : RoofObject
{
	Transform StartEffects;
	Transform EffectsToBeTriggeredWhenClose;
	public bool StopStartParticles = false;
	public float ClosesenessRequired = 0;
	
	private bool m_Triggered = false;
	
	private void FixedUpdate()
	{
		if(!m_Triggered)
		{
			// Only horizontal distance counts: with ClosesenessRequired 2 it fires once x is
			// anywhere from 7.1 to 11.1.
			if(Mathf.Abs(transform.position.x - 9.1f) <= ClosesenessRequired)
			{
				if(StopStartParticles)
				{
					Helper.StopAllParticlesOnComponent(StartEffects);
				}
				if(EffectsToBeTriggeredWhenClose != null)
				{
					Helper.StartAllParticlesOnComponent(EffectsToBeTriggeredWhenClose);
				}
				if(m_OnRemoveSoundClip != null)
				{
					audio.clip = m_OnRemoveSoundClip;
					SfxManager.PlaySfx(audio, audio.clip);
				}
				PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.CATLOVER);
				// Set last so the effects, sound and achievement happen once per Restart.
				m_Triggered = true;
			}
		}
	}
	
	public override void Init ()
	{
		StartEffects = transform.Find("StartEffects");
		EffectsToBeTriggeredWhenClose = transform.Find("TriggeredEffects");
		Helper.StopAllParticlesOnComponent(EffectsToBeTriggeredWhenClose);
		Helper.StopAllParticlesOnComponent(StartEffects);
	}
	
	protected override void StartRemove ()
	{}
	
	public override void Restart()
	{
		m_Triggered = false;
		Helper.StartAllParticlesOnComponent(StartEffects);
		Helper.StopAllParticlesOnComponent(EffectsToBeTriggeredWhenClose);
	}
}
