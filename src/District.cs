/// <summary>
/// The part of town the level pieces come from.
/// </summary>
public enum District
{
	Normal
}
