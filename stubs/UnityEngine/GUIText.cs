// Stand-in for UnityEngine's GUIText (Unity 4): only named as a field type by the game.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
	}
}
