using System;

/// <summary>
/// One entry of an ObjectSpawner: a pickup type and its weight.
/// </summary>
[Serializable]
public class SpawnData
{
	public float ChanceOfSpawn;
	public PickupTypes Type;
}
