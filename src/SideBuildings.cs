using UnityEngine;
/// <summary>
/// Background building on its own row beside the roofs; its length is its collider width.
/// </summary>
internal class SideBuildings : LevelPiece
{
	private void Awake()
	{
		m_Length = GetComponentInChildren<BoxCollider>().size.x;
	}
}
