/*
 * Follows a run from boot to game over through TestGame. It covers the menu state after boot, the
 * intro, level streaming with speed stepping by difficulty, death scoring with the high score kept
 * across a restart, and Escape for pause and the quit dialog. GameConstants values are overwritten
 * on the live game before a run starts, so every stage is reached quickly. Music and
 * AvatarAnimation look up scene objects on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, a run (intro, streaming, speed and difficulty, HUD distance), death and game over, pause and the quit dialog.
/// </summary>
public class RunTests
{
	/// <summary>
	/// Looked up on every access, so it reflects the Music object's current clip.
	/// </summary>
	static AudioSource Music { get { return GameObject.Find("Music").audio; } }

	static Animation AvatarAnimation(TestGame game, string clip)
	{
		// Takes the first child Animation whose indexer returns a state for the clip; First throws
		// if none has it.
		return game.Player.GetComponentsInChildren<Animation>().First(a => a[clip] != null);
	}

	[Fact]
	public void Boot_shows_the_main_menu_with_the_player_in_the_room_and_everything_loaded()
	{
		using (var game = new TestGame())
		{
			string menu = game.Do("show");
			Assert.Contains("RunPanel/RunButton [button]", menu);
			Assert.DoesNotContain("Loading", menu);
			Assert.Null(GameObject.Find("LoadingText"));
			// Before Run is clicked, the player waits in the room.
			Assert.True(game.Player.IsWaitingToStart());
			Assert.True(GameObject.Find("RoomPrefab").activeSelf);
			Assert.Equal("MenuMusic", Music.clip.name);
			Assert.True(Music.isPlaying);
			Assert.NotEmpty(game.Game.AvailableUpgrades.DashUpgrades);
			Assert.NotNull(game.Game.AvailableUpgrades.GetNextUpgrade(UpgradeTypes.DASH));
			Assert.Equal(3, ObjectiveHandler.Instance.CurrentObjectives.Count(o => o != null));
			Assert.NotEmpty(AchievementHandler.Instance.CurrentAchievements);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Run_plays_the_intro_streams_the_level_and_steps_speed_and_difficulty_with_distance()
	{
		using (var game = new TestGame())
		{
			// Inspector values that reach every difficulty within a few seconds.
			GameConstants c = game.Game.GameConstants;
			// Normal starts at 20 m and Hard at 40 m, with acceleration 100 so each band's speed
			// is reached quickly.
			c.GameSpeedAcceleration = 100;
			c.WhatScoreNormalActivatesOn = 20;
			c.WhatScoreHardActivatesOn = 40;
			// The intro clip name is built from the active avatar's type.
			string intro = "CH_" + game.Player.ActiveAvatar.AvatarType + "=RoomIntro";
			game.Do("click RunButton");
			Assert.True(AvatarAnimation(game, intro).IsPlaying(intro));
			Assert.True(game.Player.IsWaitingToStart());
			// Speed is already 15 while the intro plays.
			Assert.Equal(15, game.Game.CurrentSpeed);
			Assert.True(game.WaitUntil(() => !game.Player.IsWaitingToStart(), 5));
			Assert.Equal("InGameMusic", Music.clip.name);

			var firstPieces = Object.FindObjectsOfType(typeof(ConstructedLevelPiece)).Cast<ConstructedLevelPiece>().ToList();
			var firstSides = Object.FindObjectsOfType(typeof(SideBuildings)).Cast<SideBuildings>().ToList();
			var speeds = new List<string>();
			while (game.Player.GetDistanceTravelled() < 45)
			{
				// Waits one frame per step, so every speed change is sampled.
				game.Do("wait " + Commands.FrameTime);
				Assert.False(game.Player.IsDying());
				float d = game.Player.GetDistanceTravelled(), speed = game.Game.CurrentSpeed;
				// Each sample is tagged with its band: under 20 m is E, under 40 m is N, otherwise
				// H. For example, 25 m at speed 22 gives N22.
				speeds.Add(d < 20 ? "E" + speed : d < 40 ? "N" + speed : "H" + speed);
			}
			// Half a second more lets the speed finish rising to Hard's 30.
			game.Do("wait 0.5");
			// Easy holds 15; Normal, from 20 m, rises to 22; Hard, from 40 m, to 30.
			Assert.All(speeds.Where(s => s[0] == 'E'), s => Assert.Equal("E15", s));
			Assert.Contains("N22", speeds);
			// Normal never goes above 22, even with acceleration 100.
			Assert.DoesNotContain(speeds, s => s[0] == 'N' && float.Parse(s.Substring(1)) > 22);
			Assert.Equal(30, game.Game.CurrentSpeed);
			Assert.Equal(30, game.Player.GetSpeed());
			Assert.Contains("RunCounter: " + (int)game.Player.GetDistanceTravelled(), game.Do("show DistancePanel"));

			// Pieces and side buildings behind the runner leave (built pieces destroyed, side buildings back in the
			// pool) and new ones join the end of the row.
			Assert.Contains(firstPieces, p => p == null);
			var pieces = Object.FindObjectsOfType(typeof(ConstructedLevelPiece)).Cast<ConstructedLevelPiece>().OrderBy(p => p.Position.x).ToList();
			Assert.Contains(pieces, p => !firstPieces.Contains(p));
			// The row reaches at least the right border.
			Assert.True(pieces.Last().Position.x + pieces.Last().Length >= game.Game.rightBorder);
			Assert.Contains(firstSides, b => !b.gameObject.activeSelf);
			var sides = Object.FindObjectsOfType(typeof(SideBuildings)).Cast<SideBuildings>().OrderBy(b => b.Position.x).ToList();
			Assert.Contains(sides, b => !firstSides.Contains(b));
			// Neighbours touch to 2 decimal places: a piece at 30 with length 12 is followed by
			// one at 42.
			for (int i = 1; i < sides.Count; i++) Assert.Equal(sides[i - 1].Position.x + sides[i - 1].Length, sides[i].Position.x, 2);
			for (int i = 1; i < pieces.Count; i++) Assert.Equal(pieces[i - 1].Position.x + pieces[i - 1].Length, pieces[i].Position.x, 2);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Death_scores_money_times_metres_banks_the_money_keeps_the_high_score_and_ends_once()
	{
		// try/finally is used instead of using because Restart returns a new TestGame that
		// replaces game; finally disposes whichever one is current.
		TestGame game = new TestGame();
		try
		{
			game.Do("click RunButton");
			Assert.True(game.WaitUntil(() => game.Player.IsDying(), 20));
			int money = game.Player.GetMoneyCollected(), metres = (int)game.Player.GetDistanceTravelled();
			Assert.True(money > 0 && metres > 0);
			// The high score is money × metres, and the money alone goes to the bank.
			Assert.Equal(money * metres, SavedStuff.Instance.GetHighScore());
			Assert.Equal(money, SavedStuff.Instance.AvailableMoney);
			Assert.True(game.WaitUntil(() => game.Player.IsDead(), 5));
			game.Do("wait 3");
			string end = game.Do("show");
			Assert.DoesNotContain("NGUI_InGameHud", end);
			Assert.Contains("TotalScore:" + money * metres, end);
			Assert.Contains("New highscore!", end);
			// A single rd_TweenPosition on the panel shows the end screen was brought in once.
			Assert.Single(GameObject.Find("EndScreenPanel").GetComponents<rd_TweenPosition>());
			Assert.Equal("", game.Errors);

			// Saved progress comes back on the next start; the same run again does not beat the high score.
			game = game.Restart();
			Assert.Equal(money * metres, SavedStuff.Instance.GetHighScore());
			Assert.Equal(money, SavedStuff.Instance.AvailableMoney);
			game.Do("click RunButton");
			Assert.True(game.WaitUntil(() => game.Player.IsDying(), 20));
			int money2 = game.Player.GetMoneyCollected(), score2 = money2 * (int)game.Player.GetDistanceTravelled();
			// The second run scores between 1 and one below the first score, so the high score
			// stays.
			Assert.InRange(score2, 1, money * metres - 1);
			Assert.True(game.WaitUntil(() => game.Player.IsDead(), 5));
			game.Do("wait 3");
			end = game.Do("show NGUI_EndScreen");
			Assert.Contains("Rupex:" + money2, end);
			Assert.DoesNotContain("New highscore!", end);
			Assert.Equal(money * metres, SavedStuff.Instance.GetHighScore());
			// The bank adds the second run's money to the first.
			Assert.Equal(money + money2, SavedStuff.Instance.AvailableMoney);
			Assert.Equal("", game.Errors);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void Escape_pauses_and_resumes_a_run_and_asks_to_quit_in_the_main_menu()
	{
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "key Escape");
			// Escape during the intro does not pause.
			Assert.False(game.Game.IsPaused());
			game.Do("wait 3", "key Escape");
			Assert.True(game.Game.IsPaused());
			// timeScale 0 stops distance during the 1 waited.
			Assert.Equal(0, Time.timeScale);
			float distance = game.Player.GetDistanceTravelled();
			game.Do("wait 1");
			Assert.Equal(distance, game.Player.GetDistanceTravelled());
			Assert.Contains("PausedPanel/PausedLabel: PAUSED", game.Do("show NGUI_InGameHud"));
			// Escape again resumes at timeScale 1, and distance grows.
			game.Do("key Escape", "wait 0.5");
			Assert.Equal(1, Time.timeScale);
			Assert.True(game.Player.GetDistanceTravelled() > distance);
			Assert.DoesNotContain("PAUSED", game.Do("show NGUI_InGameHud"));
			Assert.Equal("", game.Errors);
		}
		using (var game = new TestGame())
		{
			// In the main menu, Escape opens the quit dialog instead of pausing.
			game.Do("key Escape");
			string dialog = game.Do("show NGUI_InGameHud");
			Assert.Contains("DialogLabel: Sure you want to quit?", dialog);
			Assert.DoesNotContain("RunButton [button]", dialog);
			game.Do("click NoButton");
			Assert.Contains("RunButton [button]", game.Do("show NGUI_InGameHud"));
			Assert.DoesNotContain("Sure you want to quit?", game.Do("show NGUI_InGameHud"));
			game.Do("key Escape", "click YesButton");
			// Yes sets EngineHost's quit flag.
			Assert.True(EngineHost.s_QuitRequested);
			Assert.Equal("", game.Errors);
		}
	}
}
