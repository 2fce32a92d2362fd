/// <summary>
/// An objective's side of the Player: the totals of the current run.
/// </summary>
public interface IObjectivePlayerObserver : IPlayerObserver
{
	void RupexCollected(int a_RupexCollected);
	void DistanceRan(int a_Distance);
	void TimesJumped(int a_Jumps);
	void TimesDoubleJumped(int a_DoubleJumps);
	void TimesEvaded(int a_Evades);
	void TimesDestroyed(int a_DestructionPoints);
	void TimesDashed(int a_Dashes);
	void TimesAirDashed(int a_AirDashes);
	void TimesSlided(int a_Slides);
	void TimesDived(int a_Dives);
	void TimesFlown(int a_Value);
	void TimesUsed(int a_Uses, string a_ItemType);
	void TimesPileDrivedObject(int a_Value);
	void ScoreReached(int a_Value);
	void ComboReached(int a_Value);
	void Reset();
}
