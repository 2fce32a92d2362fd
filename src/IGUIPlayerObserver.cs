/// <summary>
/// The HUD's side of the Player: run values to show.
/// </summary>
public interface IGUIPlayerObserver : IPlayerObserver
{
	void SetDistanceTravelled(int a_Distance);
	void SetRupexScore(int a_Score);
	void SetCombo(int a_Score);
	void SetCurrentEnergy(float a_EnergyValue, float a_Energy, bool aStillInRoom);
	void DidSetNewHighScore(bool aSetNewHighScoreBool);
	void SetDangerTime(float a_DangerTime);
	void SetDangerDegree(int a_DangerDegree);
}
