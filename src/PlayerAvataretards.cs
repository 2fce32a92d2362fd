/// <summary>
/// The playable characters. The value is the saved index and the number in the "Unlock"
/// objectives; Hunny (0) is always unlocked.
/// </summary>
public enum PlayerAvataretards
{
	Hunny,
	Lali,
	Zafar,
	Choocha,
	Bholi
}
