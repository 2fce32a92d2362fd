/*
 * Immutable record of an object to pool: an identifier, a position, a rotation and a parent
 * transform. All four are set once in the constructor and exposed only through getters.
 */
using UnityEngine;

internal class PooledObject
{
	private Transform m_ParentTransform;
	private string m_Identifier;
	private Vector3 m_Position;
	private Quaternion m_Rotation;

	public PooledObject(string aIdentifier, Vector3 aPosition, Quaternion aRotation, Transform aParentTransform)
	{
		m_Identifier = aIdentifier;
		m_Position = aPosition;
		m_Rotation = aRotation;
		m_ParentTransform = aParentTransform;
	}

	public string Identifier
	{
		get	{	return m_Identifier;	}	
	}

	public Vector3 Position
	{
		get	{	return m_Position;	}	
	}

	public Quaternion Rotation
	{
		get	{	return m_Rotation;	}	
	}

	public Transform ParentTransform
	{
		get	{	return m_ParentTransform;	}	
	}
}
