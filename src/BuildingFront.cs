/*
 * Exposes a building front's start position, read from its StartNode child, and its length, taken
 * from the x size of the first BoxCollider found under its Col child in Awake.
 */
using UnityEngine;
class BuildingFront : MonoBehaviour
{
    public HeightTypes HeightType;
    void Awake()
    {
        m_StartNode = transform.Find("StartNode").transform;
        m_Length = transform.Find("Col").GetComponentInChildren<BoxCollider>().size.x;
    }
    public Vector3 GetStartPos() { return m_StartNode.position; }
    public float Length { get { return m_Length; } }

    private Transform m_StartNode;
    private float m_Length;
}
