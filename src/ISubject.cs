/// <summary>
/// Something observers register with to be told about its changes.
/// </summary>
public interface ISubject
{
	void RegisterObserver(IObserver a_Observer);
}
