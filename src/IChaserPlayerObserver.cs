/// <summary>
/// The chasing cop's side of the Player.
/// </summary>
public interface IChaserPlayerObserver : IPlayerObserver
{
	void ActivateChase(bool lethalMode, float speed);
	void DeactivateChase();
	void Unreachable();
	void Reachable();
	void Jumped();
	void Landed();
	void Dashed();
	void StoppedDashing();
	void Caught();
	void PlayerCrashed();
	void DeactivateChaser();
}
