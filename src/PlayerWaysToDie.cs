/// <summary>
/// What ended a run.
/// </summary>
public enum PlayerWaysToDie
{
	HITWALL,
	HITOBSTACLE,
	GOTCAUGHT,
	FELLOFFBUILDING
}
