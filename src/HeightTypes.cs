/// <summary>
/// Roof height of a building front, lowest first.
/// </summary>
public enum HeightTypes
{
	Low,
	Medium,
	High
}
