using UnityEngine;
/// <summary>
/// Decides per activation whether a group of roof objects appears, and on which tracks. If the
/// percent roll fails, the group's nested prefabs are released the same way
/// ObjectPattern.Deactivate releases them.
/// </summary>
internal class ObjectGroup : MonoBehaviour
{
	public ObjectGroupSpawnAction SpawnAction;
	public float ChanceOfSpawnInPercent = 100f;

	public void Activate()
	{
		if (UnityEngine.Random.Range(0f, 100f) <= ChanceOfSpawnInPercent)
		{
			// RandomizeObjectsTracks always applies, while other actions apply only when a 0–2
			// roll exceeds 1.
			bool applyAction = SpawnAction == ObjectGroupSpawnAction.RandomizeObjectsTracks || UnityEngine.Random.Range(0f, 2f) > 1f;
			// One track is shared by the whole group, so its objects move together.
			int track = UnityEngine.Random.Range(0, 3);
			RoofObject[] roofObjects = GetComponentsInChildren<RoofObject>();
			for (int i = 0; i < roofObjects.Length; i++)
			{
				RoofObject roofObject = roofObjects[i];
				if (applyAction)
				{
					if (SpawnAction == ObjectGroupSpawnAction.InvertObjectsTracks)
					{
						roofObject.InvertTrack();
					}
					else if (SpawnAction == ObjectGroupSpawnAction.RandomizeObjectsTracks)
					{
						roofObject.MoveToTrack(track);
					}
				}
				roofObject.Restart();
			}
		}
		else
		{
			NestedPrefabMonoBehaviour[] nestedPrefabs = GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
			for (int i = 0; i < nestedPrefabs.Length; i++)
			{
				NestedPrefabMonoBehaviour nestedPrefabMonoBehaviour = nestedPrefabs[i];
				// Objects nested under another stay attached to their outer prefab.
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
}
