using UnityEngine;

/// <summary>
/// A level piece scrolls left from a cached position and hides itself once it is fully past the
/// left screen edge. Activate fills a shown piece with its spawned and grouped objects.
/// </summary>
public abstract class LevelPiece : MonoBehaviour
{
	protected float m_Length;
	private Vector3 m_Position = new Vector3();

	/// <summary>
	/// Scroll writes the cached m_Position to the transform, so a piece must be placed with
	/// PlaceAtX first.
	/// </summary>
	public virtual void Scroll(float aDistance)
	{
		m_Position.x -= aDistance;
		gameObject.transform.position = m_Position;
        // The right edge is x + length. Example: with x -30, length 20 and the border at -7, -10
        // is below -9, so the piece is deactivated.
        if (m_Position.x + m_Length < Game.Instance.GetLeftScreenBorderX() - 2f)
		{
			Deactivate();
		}
	}

	public void PlaceAtX(float a_X) {
		m_Position = new Vector3 (a_X, 0, 0);
		gameObject.transform.position = m_Position;
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		foreach (ObjectSpawner objectSpawner in gameObject.GetComponentsInChildren<ObjectSpawner>())
		{
			objectSpawner.SpawnObject();
		}
		// Passing true includes inactive roof objects; the groups below may move and restart
		// theirs again.
		RoofObject[] roofObjects = gameObject.GetComponentsInChildren<RoofObject>(true);
		for (int i = 0; i < roofObjects.Length; i++)
		{
			roofObjects[i].Restart();
		}
		foreach (ObjectGroup objectGroup in gameObject.GetComponentsInChildren<ObjectGroup>())
		{
			objectGroup.Activate();
		}
	}

	public bool Active()
	{
		return gameObject.activeSelf;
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
