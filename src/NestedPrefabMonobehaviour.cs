/*
 * Holds a resources path, a pool size and a flag, with no behaviour of its own.
 */
using UnityEngine;

public class NestedPrefabMonoBehaviour : MonoBehaviour
{
	public string resourcesPath = "Prefabs/";
    public int NumToPool = 100;
	
	private bool m_UnderOther;
	
	public bool UnderOther
	{
		get { return m_UnderOther; }
		set { m_UnderOther = value; }
	}
}
