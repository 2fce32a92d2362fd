/// <summary>
/// The HUD's side of Game.
/// </summary>
public interface IGUIGameObserver : IObserver
{
	void HideLoadingImage();
	void GameOver();
	void HideInGameGUI();
	void HideCurrentTutorial();
}
