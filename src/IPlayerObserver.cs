/// <summary>
/// Marker for observers registered with the Player.
/// </summary>
public interface IPlayerObserver : IObserver
{
}
