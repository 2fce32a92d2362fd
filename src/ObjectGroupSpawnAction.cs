/// <summary>
/// How an object group moves its roof objects between tracks when it spawns.
/// </summary>
public enum ObjectGroupSpawnAction
{
	InvertObjectsTracks,
	RandomizeObjectsTracks
}
