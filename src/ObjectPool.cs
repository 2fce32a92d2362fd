/*
 * Keeps one lazily created pool that maps an identifier to a list of GameObjects, handed out by
 * activating them and counted as free again once deactivated. ShouldPoolObject must run first for
 * an identifier, since it creates that list and AddObject and GetObject index the dictionary
 * directly.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ObjectPool
{
	private static ObjectPool m_Instance;
	
	private Dictionary<string, List<GameObject>> m_Objects;

	private ObjectPool()
	{
		m_Objects = new Dictionary<string, List<GameObject>>();		
	}
	
	public void AddObject(GameObject anObject, string aIdentifier)
	{
        if (anObject.GetComponentInChildren<RoofObject>())
        {
            anObject.GetComponentInChildren<RoofObject>().Init();
        }
		
        anObject.transform.parent = Game.Instance.PooledRoofObjectsGarage;
		
		anObject.gameObject.SetActive(false);
        m_Objects[aIdentifier].Add(anObject);
	}
	
	/// <summary>
	/// Returns true only the first time an identifier is seen, so the caller fills that pool once.
	/// </summary>
	public bool ShouldPoolObject(string aIdentifier)
	{
		if (m_Objects.ContainsKey(aIdentifier) == false)
		{
			m_Objects.Add(aIdentifier, new List<GameObject>());
			return true;
		}
		
		return false;
	}
	
	public void PoolObject(GameObject anObject, string aIdentifier, int aNumToPool = 15)
	{
		AddObject(anObject, aIdentifier);
		
		// The loop starts at 1 because the passed object is the first entry, so the default gives
		// 15 in all.
		for (int i = 1; i < aNumToPool; i++)
		{
			GameObject poolObjects = GameObject.Instantiate(anObject) as GameObject;
			poolObjects.SetActive(true);

			AddObject(poolObjects, aIdentifier);
		}
	}
	
	public GameObject GetObject(string aIdentifier)
	{
        
        int index = 0;
        List<GameObject> list = m_Objects[aIdentifier];
        GameObject theSucker = null;
        try { theSucker = list[index]; }
        catch (ArgumentOutOfRangeException e)
        {
            Debug.Log(e);
        }
        if (theSucker == null)
        {
            return null;
        }
        // Finds the first inactive object; null comes back for an empty list or when every object
        // is active.
        while (theSucker.activeSelf == true)
        {
            index++;
            if (index == m_Objects[aIdentifier].Count)
            {
                return null;
            }
            theSucker = list[index];
        }

        theSucker.SetActive(true);

        return theSucker;
	}
	
	/// <summary>
	/// Gets the instance of the ObjectPool
	/// </summary>
	/// <value>
	/// If the instance is null it will be set to a new instance
	/// of the ObjectPool
	/// </value>
	public static ObjectPool Instance
	{
		get
		{			
			if (m_Instance == null)
			{
				m_Instance = new ObjectPool();
			}
			
			return m_Instance;
		}
	}
}
