using UnityEngine;
/// <summary>
/// Rolls once per activation. On success it may shift its roof objects' tracks; on failure it hides
/// every nested object.
/// </summary>
internal class ObjectGroup : MonoBehaviour
{
	public ObjectGroupSpawnAction SpawnAction;
	public float ChanceOfSpawnInPercent = 100f;

	public void Activate()
	{
		float num = UnityEngine.Random.Range(0f, 100f);
		if (num <= ChanceOfSpawnInPercent)
		{
			// Randomize always applies; other actions apply half the time.
			bool flag = SpawnAction == ObjectGroupSpawnAction.RandomizeObjectsTracks || UnityEngine.Random.Range(0f, 2f) > 1f;
			// One track is picked for the whole group so that its objects stay together.
			int num2 = UnityEngine.Random.Range(0, 3);
			RoofObject[] componentsInChildren = base.GetComponentsInChildren<RoofObject>();
			RoofObject roofObject = null;
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				roofObject = componentsInChildren[i];
				if (flag)
				{
					if (SpawnAction == ObjectGroupSpawnAction.InvertObjectsTracks)
					{
						roofObject.InvertTrack();
					}
					else if (SpawnAction == ObjectGroupSpawnAction.RandomizeObjectsTracks)
					{
						roofObject.MoveToTrack(num2);
					}
				}
				roofObject.Restart();
			}
		}
		else
		{
			NestedPrefabMonoBehaviour[] componentsInChildren2 = base.GetComponentsInChildren<NestedPrefabMonoBehaviour>(true);
			NestedPrefabMonoBehaviour nestedPrefabMonoBehaviour = null;
			for (int j = 0; j < componentsInChildren2.Length; j++)
			{
				nestedPrefabMonoBehaviour = componentsInChildren2[j];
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
