using UnityEngine;

/// <summary>
/// The kite of the active avatar: one copy of the prefab at KitePath, worn at the avatar's
/// KiteOffset and shown only while open.
/// </summary>
public static class PowerUpKite
{
	private const string KitePath = "Character/Kite";
	private static GameObject m_Kite;

	/// <summary>
	/// With false, called before the old model is destroyed: the kite leaves it and survives.
	/// With true, the kite goes onto the new model, closed.
	/// </summary>
	public static void Init(bool a_Attach, GameObject a_VisualRep = null, Vector3 a_Offset = default(Vector3))
	{
		if (!a_Attach)
		{
			if (m_Kite != null)
			{
				m_Kite.transform.parent = null;
			}
			return;
		}
		if (m_Kite == null)
		{
			m_Kite = (GameObject)Object.Instantiate(Resources.Load(KitePath));
		}
		m_Kite.transform.parent = a_VisualRep.transform;
		m_Kite.transform.localPosition = a_Offset;
		m_Kite.transform.localRotation = Quaternion.identity;
		m_Kite.SetActive(false);
	}

	public static void State(bool a_Open)
	{
		m_Kite.SetActive(a_Open);
	}

	public static void Remove()
	{
		m_Kite.SetActive(false);
	}
}
