/*
 * Obstacle the player can break through. DashTrough uses the base removal to hide the normal
 * meshes and collider, then shows a separate destroyed mesh and disables a special ground
 * collider; Restart undoes both. ShouldRemove returns false, so the base LateUpdate never
 * deactivates it and the broken version stays in the scene. When IsFadedOut is set, Update fades
 * that destroyed mesh and sinks the object while it is being removed.
 */
using UnityEngine;

public class DashableObstacle : RoofObject
{
	private MeshRenderer m_DestroyedMeshRender;
	public bool IsFadedOut = false;
    public bool GateToRoom = false;
	public bool OnlyPileDrive = false;
    public bool OnlyDashable = false;
    private BoxCollider m_SpecialGroundBoxCollider;

	public override void Init()
	{
		base.Init();
		// Child names are matched exactly, so a renderer or box collider under any other name is
		// not picked up.
		foreach(Transform trans in this.transform.GetComponentsInChildren<Transform>())
		{ 
			if(trans.name == "DestroyedMeshRenderer")
			{
				m_DestroyedMeshRender = trans.GetComponent<MeshRenderer>();
			}
		   
			if(trans.name == "SpecialGroundBox")
			{
				m_SpecialGroundBoxCollider = trans.GetComponent<BoxCollider>();
			}
		}
	}

	public void DashTrough()
	{
		StartRemove();
		if(m_DestroyedMeshRender != null)
		{
			m_DestroyedMeshRender.enabled = true;
		}
		if(m_SpecialGroundBoxCollider != null)
		{
			m_SpecialGroundBoxCollider.enabled = false;
		}
	}

	public override void Restart()
	{
		base.Restart();
		if(m_DestroyedMeshRender != null)
		{
			if(IsFadedOut)
			{
				// Only faded objects need full opacity restored, since only they have their alpha
				// lowered by Update.
				m_DestroyedMeshRender.material.color = new Color(1, 1, 1, 1);
			}
			m_DestroyedMeshRender.enabled = false;
		}
		if(m_SpecialGroundBoxCollider != null)
		{
			m_SpecialGroundBoxCollider.enabled = true;
		}
	}

	protected override bool ShouldRemove ()
	{
		return false;
	}

	void Update()
	{
		if(m_IsBeingRemoved && IsFadedOut && m_DestroyedMeshRender != null)
		{
			// Alpha drops by 0.5 per second, so an opaque mesh turns fully transparent after about
			// two seconds while sinking at 0.3 units per second.
			m_DestroyedMeshRender.material.color -= new Color(0, 0, 0, Time.deltaTime * 0.5f);
			this.transform.position += Vector3.down * Time.deltaTime * 0.3f;
		}
	}
}
