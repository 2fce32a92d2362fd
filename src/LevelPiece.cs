using UnityEngine;

/// <summary>
/// Base for anything that scrolls left. It keeps its own x position, which is not read back from
/// the transform.
/// </summary>
public abstract class LevelPiece : MonoBehaviour
{
	protected float m_Length;
	private Vector3 m_Position = new Vector3();

	public virtual void Scroll(float aDistance)
	{
		m_Position.x -= aDistance;
		base.gameObject.transform.position = m_Position;
        // Recycled once its right end is two units past the left screen border.
        if (m_Position.x + m_Length < Game.Instance.GetLeftScreenBorderX() - 2f)
		{
			Deactivate();
		}
	}

	public void PlaceAtX(float a_X) {
		m_Position = new Vector3 (a_X, 0, 0);
		base.gameObject.transform.position = m_Position;
	}

	public virtual void Deactivate()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Order matters: objects are spawned and restarted before groups roll whether to keep or drop
	/// them.
	/// </summary>
	public void Activate()
	{
		base.gameObject.SetActive(true);
		ObjectSpawner[] componentsInChildren = base.gameObject.GetComponentsInChildren<ObjectSpawner>();
		foreach (ObjectSpawner objectSpawner in componentsInChildren)
		{
			objectSpawner.SpawnObject();
		}
		RoofObject[] componentsInChildren2 = base.gameObject.GetComponentsInChildren<RoofObject>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			componentsInChildren2[j].Restart();
		}
		foreach (ObjectGroup componentsInChild in base.gameObject.GetComponentsInChildren<ObjectGroup>())
		{
			componentsInChild.Activate();
		}
	}

	public bool Active()
	{
		return base.gameObject.activeSelf;
	}

	public float Length
	{
		get
		{
			return m_Length;
		}
	}

	public Vector3 Position
	{
		get
		{
			return m_Position;
		}
	}
}
