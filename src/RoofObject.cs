/*
 * Abstract base for roof objects, handling lane placement, one-time setup, restart and a two-stage
 * removal. Init runs once, or from the first Restart; it records the non-destroyed mesh renderers,
 * the first child collider and the audio source, and seeds the object pool with the removal
 * particle under its clone name. StartRemove hides the meshes, disables the collider and fires the
 * pooled particle and removal sound. LateUpdate then deactivates the object once ShouldRemove
 * agrees and neither the sound nor the particles are still running.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class RoofObject : NestedPrefabMonoBehaviour
{
	protected Collider m_Collider;
	protected bool m_IsBeingRemoved = false;
	private List<MeshRenderer> m_InitialMeshRenderers = new List<MeshRenderer>();
	private int m_BelongsToTrack = 0;
	public bool BelongingToTrack = true;
	public string m_OnRemoveParticleName = string.Empty;
	public GameObject m_OnRemoveParticle;
	public AudioClip m_OnRemoveSoundClip;
	protected Vector3 m_LocalStartPosition;
	public bool ClearActiveParticlesOnRemove = false;
	public bool ParentRemoveParticleToRoof = false;
	protected bool m_Inited = false;
	public int HowManyRemoveParticlesToPool = 5;
	protected AudioSource m_Audiosource;

	public void InvertTrack()
	{
		if(!BelongingToTrack)
		{
			return;
		}
		// Mirrors the lane: 0 and 2 swap, and any other value becomes 1, so an object on lane 1
		// stays there.
		m_BelongsToTrack = m_BelongsToTrack == 2 ? 0 : m_BelongsToTrack == 0 ? 2 : 1;
		m_LocalStartPosition.z = Game.Instance.GetTrackZ(m_BelongsToTrack);
		transform.localPosition = m_LocalStartPosition;
	}

	public void MoveToTrack(int aTrackNumber)
	{
		if(!BelongingToTrack)
		{
			return;
		}
		m_BelongsToTrack = aTrackNumber;
		m_LocalStartPosition.z = Game.Instance.GetTrackZ(m_BelongsToTrack);
		transform.localPosition = m_LocalStartPosition;
	}

	public void MoveToRandomTrack()
	{
		if(!BelongingToTrack)
		{
			return;
		}
		// Truncates a random float between 0 and 3 to get the lane index.
		m_BelongsToTrack = (int)Helper.GetRandomFloat(0, 3);
		m_LocalStartPosition.z = Game.Instance.GetTrackZ(m_BelongsToTrack);
		transform.localPosition = m_LocalStartPosition;
	}
	
	private void AdjustZAndSetTrack()
	{
		// Snaps the current local z to the closest track's z, keeping x and y, and records that
		// track.
		m_LocalStartPosition = transform.localPosition;
		m_BelongsToTrack = Game.Instance.GetClosestTrack(m_LocalStartPosition.z);
		m_LocalStartPosition.z = Game.Instance.GetTrackZ(m_BelongsToTrack);
		transform.localPosition = m_LocalStartPosition;
	}


	
	public virtual void Init()
	{	
		// A second call only logs an error and returns, so the renderer list is never filled
		// twice.
		if(m_Inited)
		{
			Debug.LogError("Already inited: " + name + " was the name of the game");
			return;
		}
		
		m_Inited = true;
		if(this.transform.parent != null && this.transform.parent.gameObject.GetComponent<NestedPrefabMonoBehaviour>() != null)
		{
			UnderOther = true;
		}

		if(m_OnRemoveParticle != null)
		{
			// Pool keys use the name Unity gives instantiated copies: the prefab name plus
			// "(Clone)".
			m_OnRemoveParticleName = m_OnRemoveParticle.name + "(Clone)";
			if(ObjectPool.Instance.ShouldPoolObject(m_OnRemoveParticleName))
			{
				ObjectPool.Instance.PoolObject((GameObject)Instantiate(m_OnRemoveParticle, transform.position, transform.rotation), m_OnRemoveParticleName, HowManyRemoveParticlesToPool);
			}
			// Cleared so that during removal this field holds only the instance fetched from the
			// pool; from here on the name alone identifies the pooled copies.
			m_OnRemoveParticle = null;
		}

		foreach(MeshRenderer renderer in gameObject.GetComponentsInChildren<MeshRenderer>())
		{
			// The destroyed mesh is left out so that Restart and StartRemove never toggle it.
			if(renderer.name !=	"DestroyedMeshRenderer")
			{
				m_InitialMeshRenderers.Add(renderer);
			}
		}
		m_Collider = gameObject.GetComponentInChildren<Collider>();
		m_Audiosource = gameObject.GetComponent<AudioSource>();

	}

	protected void Remove()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Restart()
	{
		if(!m_Inited)
		{
			Init();
		}
		gameObject.SetActive(true);
		if(BelongingToTrack)
		{
			AdjustZAndSetTrack();
		}

		m_IsBeingRemoved = false;
		for(int i = 0; i < m_InitialMeshRenderers.Count; i++)
		{
			m_InitialMeshRenderers[i].enabled = true;
		}
		// Requires at least one collider among the children, since Init stores the first one
		// found.
		m_Collider.enabled = true;
	}
	
	public void Deactivate()
	{
		if(m_OnRemoveParticle != null)
		{
			// Clears the effect's particles, hides it and unparents it, so it no longer follows
			// this object.
			Helper.RemoveAllParticlesOnComponent(m_OnRemoveParticle.transform);
			m_OnRemoveParticle.gameObject.SetActive(false);
			m_OnRemoveParticle.transform.parent = null;
		}
		gameObject.SetActive(false);
	}

	protected virtual void StartRemove()
	{
		for(int i = 0; i < m_InitialMeshRenderers.Count; i++)
		{
			m_InitialMeshRenderers[i].enabled = false;
		}
		m_Collider.enabled = false;
		m_IsBeingRemoved = true;


		// Empty when no removal particle was assigned; then only the meshes, collider and sound
		// are handled.
		if(m_OnRemoveParticleName != string.Empty)
		{
			if(m_OnRemoveParticleName.Contains("WaterExplode"))
			{
				PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.SOAKED);
			}
			// If the pool returns null, the object is removed without an effect.
			m_OnRemoveParticle = ObjectPool.Instance.GetObject(m_OnRemoveParticleName);

			if(m_OnRemoveParticle != null)
			{
				m_OnRemoveParticle.transform.position = transform.position;
				if(ParentRemoveParticleToRoof)
				{
					m_OnRemoveParticle.transform.parent = transform.parent;
				}
				Helper.StartAllParticlesOnComponent(m_OnRemoveParticle.transform);
			}
		}

		if(m_OnRemoveSoundClip != null)
		{
			audio.clip = m_OnRemoveSoundClip;
			SfxManager.PlaySfx(m_Audiosource, audio.clip);
		}
	}
	   
	protected virtual bool ShouldRemove()
	{
		return true;
	}
	
	protected virtual void LateUpdate()
	{
		if(!m_IsBeingRemoved)
		{
			return;
		}

		// Deactivation waits for ShouldRemove, the audio and the particles; if any of them is
		// still busy, the check repeats on a later frame.
		bool shouldRemove = ShouldRemove();
		if(audio && audio.isPlaying)
		{
			shouldRemove = false;
		}
		if(m_OnRemoveParticle != null && shouldRemove && Helper.AreParticlesActiveOnComponent(m_OnRemoveParticle.transform))
		{
			shouldRemove = false;
		}

		if(audio && audio.isPlaying)
		{
			shouldRemove = false;			
		}

		if(shouldRemove)
		{
			Deactivate();
		}
	}
}
