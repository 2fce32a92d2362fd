/// <summary>
/// Marker for anything a subject can register.
/// </summary>
public interface IObserver
{
}
