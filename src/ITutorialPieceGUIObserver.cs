/// <summary>
/// The HUD's side of the tutorial piece: which prompt to show.
/// </summary>
public interface ITutorialPieceGUIObserver : IObserver
{
	void ShowTutorial(GUITutorialTypes a_TutorialType);
}
