/// <summary>
/// Game's commands from the GUI.
/// </summary>
public interface IGameGUIObserver
{
    void RestartGame();
    void DeactivateLevel();
}
