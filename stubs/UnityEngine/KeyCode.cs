// Stand-in for UnityEngine's KeyCode (the keys the game and the host use, with Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27, Space = 32, C = 99, D = 100, I = 105, K = 107, S = 115, X = 120,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}
}
