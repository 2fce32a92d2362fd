using UnityEngine;

/// <summary>
/// Holds the gap's effect on roof height, read when the factory builds the next piece.
/// </summary>
public class GapObjectPattern : ObjectPattern
{
	public int HeightChange;
	public bool AllowRandomHeightAfter = true;
}
