/// <summary>
/// An achievement's side of the Player and of the upgrades.
/// </summary>
public interface IAchievementPlayerObserver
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
	/// <summary>
	/// Takes the item kind as a string rather than a PickupTypes value.
	/// </summary>
	void TimesUsed(int a_Uses, string a_ItemType);
	void TimesFlown(int a_Value);
	void TimesPileDrivedObject(int a_Value);
	/// <summary>
	/// These two skill events have no counterpart in IObjectivePlayerObserver.
	/// </summary>
	void SkillUpgraded(int a_Value);
	void SkillFullyUpgraded(string a_Skill);
	/// <summary>
	/// The only member returning a value: whether this achievement is done.
	/// </summary>
	bool IsFullyCompleted();
}
