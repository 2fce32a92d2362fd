/// <summary>
/// The music tracks.
/// </summary>
public enum MusicTypes
{
	MenuMusic,
	InGameMusic,
	EndScreenMusic
}
