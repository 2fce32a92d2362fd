/*
 * Hands each call straight to GameServices, one call per method; the only state is the board name.
 */
using Services;

/// <summary>
/// Game-service achievements and the high score leaderboard.
/// </summary>
public static class PlayserviceAndGamecenterHandler
{
	private const string m_HighScoreBoard = "HighScore";

	public static void Init()
	{
		GameServices.SignIn();
	}

	public static void SavePrefs()
	{
		GameServices.Save();
	}

	public static void IncrementAchievement(ExternalAchievementTypes anAchievement)
	{
		// The id is the enum member's name, so renaming one changes it.
		GameServices.IncrementAchievement(anAchievement.ToString(), 1);
	}

	public static void PostHighscore(float aScore)
	{
		// Casting truncates the fraction, e.g. 1234.9 posts 1234.
		GameServices.SubmitScore(m_HighScoreBoard, (long)aScore);
	}

	public static void ShowLeaderboards()
	{
		GameServices.ShowLeaderboards();
	}

	public static void ShowAchievements()
	{
		GameServices.ShowAchievements();
	}
}
