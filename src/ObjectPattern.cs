/*
 * ObjectPattern turns its authored nested prefabs into pool records once, in Init, and destroys
 * the authored copies. Activate then rebuilds the layout from the shared ObjectPool, placing each
 * pulled object under its recorded parent at its recorded local position and rotation. Deactivate
 * gives the objects back by detaching and hiding them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectPattern : MonoBehaviour
{
	public Difficulty Difficulty;
	/// <summary>
	/// Length also sets where the gap is placed and which brick pool is used.
	/// </summary>
	public float Length = 50f;
	public float Probability = 100f;
	public int HowManyToPool = 2;
	private List<PooledObject> m_PooledObjects = new List<PooledObject>();

	public void Init()
	{
		NestedPrefabMonoBehaviour[] nestedPrefabs = gameObject.GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
		for (int i = nestedPrefabs.Length - 1; i >= 0; i--)
		{
			// Prefabs nested inside another nested prefab come along with the outer one, so they
			// are skipped.
			if (nestedPrefabs[i].transform.parent != null && nestedPrefabs[i].transform.parent.gameObject.GetComponent<NestedPrefabMonoBehaviour>() != null)
			{
				continue;
			}
			// This matches the name Unity gives instantiated copies, and the pool uses it as the
			// lookup key.
			string identifier = nestedPrefabs[i].name + "(Clone)";
			// The pool is registered only once per identifier. An empty resourcesPath skips
			// registration, but the record is still added below.
			if (!nestedPrefabs[i].resourcesPath.Equals(string.Empty) && ObjectPool.Instance.ShouldPoolObject(identifier))
			{
				GameObject instance = null;
				try
				{
					instance = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(nestedPrefabs[i].resourcesPath));
				}
				catch (ArgumentException)
				{
					// If Instantiate throws ArgumentException here, the object is skipped and no
					// record is kept.
					continue;
				}
				ObjectPool.Instance.PoolObject(instance, identifier, instance.GetComponentInChildren<NestedPrefabMonoBehaviour>().NumToPool);
			}
			// The record stores the local position and the world rotation, matching how Activate
			// applies them.
			m_PooledObjects.Add(new PooledObject(identifier, nestedPrefabs[i].transform.localPosition, nestedPrefabs[i].transform.rotation, nestedPrefabs[i].transform.parent));
			nestedPrefabs[i].transform.parent = null;
			Helper.DestroyAllChildren(nestedPrefabs[i].transform);
			UnityEngine.Object.Destroy(nestedPrefabs[i]);
			UnityEngine.Object.DestroyObject(nestedPrefabs[i].gameObject);
		}
		// The pattern template stays hidden until a piece uses it.
		gameObject.SetActive(false);
	}

	public void Activate()
	{
		for (int i = 0; i < m_PooledObjects.Count; i++)
		{
			GameObject instance = null;
			try
			{
				instance = ObjectPool.Instance.GetObject(m_PooledObjects[i].Identifier);
			}
			catch (MissingReferenceException ex)
			{
				UnityEngine.Debug.LogError(ex.Message + " identie " + m_PooledObjects[i].Identifier + " name " + name);
			}
			// A failed lookup is logged, and that slot stays empty for this activation.
			if (instance != null)
			{
				instance.transform.parent = m_PooledObjects[i].ParentTransform;
				instance.transform.localPosition = m_PooledObjects[i].Position;
				instance.transform.rotation = m_PooledObjects[i].Rotation;
			}
		}
	}

	public void Deactivate()
	{
		NestedPrefabMonoBehaviour[] nestedPrefabs = gameObject.GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
		for (int i = 0; i < nestedPrefabs.Length; i++)
		{
			NestedPrefabMonoBehaviour nestedPrefabMonoBehaviour = nestedPrefabs[i];
			if (!nestedPrefabMonoBehaviour.UnderOther)
			{
				nestedPrefabMonoBehaviour.transform.parent = null;
			}
			if (nestedPrefabMonoBehaviour is RoofObject)
			{
				((RoofObject)nestedPrefabMonoBehaviour).Deactivate();
			}
			else
			{
				nestedPrefabMonoBehaviour.gameObject.SetActive(false);
			}
		}
	}
}
