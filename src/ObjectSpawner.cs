/*
 * Weighted random spawner. Each SpawnObject call destroys what it spawned before, then
 * instantiates one prefab chosen from SpawnChances, placing it at the spawner and parenting it
 * there. The prefab path for the chosen pickup type comes from the game constants. SpawnedObject
 * exposes the current instance, and a gizmo marks the spawn point in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSpawner : MonoBehaviour
{
	GameObject m_SpawnedObject;
	
	public List<SpawnData> SpawnChances = new List<SpawnData>();

	public void SortSpawnData()
	{
	}

	public void SpawnObject()
	{
		// At most one spawned object is kept at a time; the previous one is destroyed before a new
		// choice is made.
		if(m_SpawnedObject != null)
		{
			Destroy(m_SpawnedObject);
			m_SpawnedObject = null;
		}
	
		// With an empty list the total stays 0 and neither loop picks anything, so the call only
		// clears the old object.
		float totalChance = 0;
		for (int i = 0; i < SpawnChances.Count; i++)
		{
			totalChance += SpawnChances[i].ChanceOfSpawn;
		}

		// Roulette pick. With chances 1, 3 and 6 the total is 10; a selector of 2.5 fails the
		// first bound of 1, passes the second bound of 4, and picks entry two.
		float selector = Helper.GetRandomFloat(0, totalChance);
		totalChance = 0;
		for (int i = 0; i < SpawnChances.Count; i++)
		{
			// Bounds are cumulative, so a selector exactly on a boundary goes to the earlier
			// entry.
			if(selector <= SpawnChances[i].ChanceOfSpawn + totalChance)
			{
				string path = string.Empty;
				switch (SpawnChances[i].Type)
				{
					case PickupTypes.Magnet:
						path = Game.Instance.GameConstants.MagnetPrefabPath;
						break;
					case PickupTypes.LotteryTicket:
						path = Game.Instance.GameConstants.BonusModePrefabPath;
						break;
					case PickupTypes.EnergyDrink:
						path = Game.Instance.GameConstants.EnergyDrinkPrefabPath;
						break;
					case PickupTypes.FuckDaPolice:
						path = Game.Instance.GameConstants.FuckDaPolicePrefab;
						break;
					case PickupTypes.Rupex:
						path = Game.Instance.GameConstants.RupexPrefabPath;
						break;
					case PickupTypes.PaperMoney:
						path = Game.Instance.GameConstants.PaperMoneyPrefabPath;
						break;
				}

				// A type with no case leaves the path empty, so nothing spawns, but the loop still
				// stops at that entry.
				if(path != string.Empty)
				{
					m_SpawnedObject = (GameObject)Instantiate(Resources.Load(path));
					m_SpawnedObject.gameObject.transform.position = transform.position;
					m_SpawnedObject.gameObject.transform.parent = transform;
				}
				break;
			}
			totalChance += SpawnChances[i].ChanceOfSpawn;
		}
	}
	
	public GameObject SpawnedObject
	{
		get		{	return m_SpawnedObject;		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawSphere(transform.position, 0.3f);
	}

}
