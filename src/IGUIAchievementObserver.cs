using System.Collections.Generic;

/// <summary>
/// A menu's side of the AchievementHandler: the achievements completed in a run.
/// </summary>
public interface IGUIAchievementObserver : IObserver
{
	void SetCompletedAchievement(IList<AchievementHandler.GUIAchievementData> a_CurrentAchievements);
}
