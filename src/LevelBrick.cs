using UnityEngine;
/// <summary>
/// Measures its length from the child BoxCollider and toggles the child roof-stop mesh.
/// </summary>
internal class LevelBrick : MonoBehaviour
{
	private float m_Length;
	private MeshRenderer m_RoofStop;

	private void Awake()
	{
		m_Length = GetComponentInChildren<BoxCollider>().size.x;
		m_RoofStop = transform.Find("RoofStop").GetComponentInChildren<MeshRenderer>();
	}

	public float Length
	{
		get
		{
			return m_Length;
		}
	}

	public void RoofStopActive(bool aRoofStopActiveBool)
	{
		m_RoofStop.enabled = aRoofStopActiveBool;
	}
}
