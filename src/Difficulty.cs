/// <summary>
/// Level difficulty, easiest first. Game steps up with ++, and Bonus must stay last because the
/// spawn-rate table has no row for it.
/// </summary>
public enum Difficulty
{
	Easy,
	Normal,
	Hard,
	Bonus
}
