using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Authored layout of nested prefabs. Init records each top-level child's placement and destroys
/// it, and Activate refills those spots from the object pool.
/// </summary>
public abstract class ObjectPattern : MonoBehaviour
{
	public Difficulty Difficulty;
	public float Length = 50f;
	public float Probability = 100f;
	public int HowManyToPool = 2;
	private List<PooledObject> m_PooledObjects = new List<PooledObject>();

	public void Init()
	{
		NestedPrefabMonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
		// Runs backwards, and children of another nested prefab are skipped because their parent's
		// prefab recreates them.
		for (int num = componentsInChildren.Length - 1; num >= 0; num--)
		{
			if (componentsInChildren[num].transform.parent != null && componentsInChildren[num].transform.parent.gameObject.GetComponent<NestedPrefabMonoBehaviour>() != null)
			{
				continue;
			}
			string text = componentsInChildren[num].name + "(Clone)";
			// Objects without a resource path are recorded but not pooled here, so they depend on
			// the pool already holding their identifier.
			if (!componentsInChildren[num].resourcesPath.Equals(string.Empty) && ObjectPool.Instance.ShouldPoolObject(text))
			{
				GameObject gameObject = null;
				try
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(componentsInChildren[num].resourcesPath));
				}
				catch (ArgumentException)
				{
					continue;
				}
				ObjectPool.Instance.PoolObject(gameObject, text, gameObject.GetComponentInChildren<NestedPrefabMonoBehaviour>().NumToPool);
			}
			PooledObject item = new PooledObject(text, componentsInChildren[num].transform.localPosition, componentsInChildren[num].transform.rotation, componentsInChildren[num].transform.parent);
			m_PooledObjects.Add(item);
			// Detached before destruction so that the pattern's hierarchy no longer lists it
			// during this frame.
			componentsInChildren[num].transform.parent = null;
			Helper.DestroyAllChildren(componentsInChildren[num].transform);
			UnityEngine.Object.Destroy(componentsInChildren[num]);
			UnityEngine.Object.DestroyObject(componentsInChildren[num].gameObject);
		}
		base.gameObject.SetActive(false);
	}

	public void Activate()
	{
		for (int i = 0; i < m_PooledObjects.Count; i++)
		{
			GameObject gameObject = null;
			try
			{
				gameObject = ObjectPool.Instance.GetObject(m_PooledObjects[i].Identifier);
			}
			catch (MissingReferenceException ex)
			{
				UnityEngine.Debug.LogError(ex.Message + " identie " + m_PooledObjects[i].Identifier + " name " + base.name);
			}
			// Objects the pool cannot supply are skipped, which leaves that spot empty.
			if (!(gameObject == null))
			{
				gameObject.transform.parent = m_PooledObjects[i].ParentTransform;
				gameObject.transform.localPosition = m_PooledObjects[i].Position;
				gameObject.transform.rotation = m_PooledObjects[i].Rotation;
			}
		}
	}

	public void Deactivate()
	{
		NestedPrefabMonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
		NestedPrefabMonoBehaviour nestedPrefabMonoBehaviour = null;
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			nestedPrefabMonoBehaviour = componentsInChildren[i];
			// Objects nested under another stay attached and leave with their parent.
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
