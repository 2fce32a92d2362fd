using System.Collections.Generic;

/// <summary>
/// What the objectives menu asks the AchievementHandler for.
/// </summary>
public interface IAchievementGUIObserver
{
	List<AchievementHandler.ObjectivesGUIAchievementData> GetCompletedAchievements();
}
