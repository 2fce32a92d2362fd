/*
 * Drives the end screen, the objectives menu and the upgrade menu through TestGame commands. It
 * checks banked money in SavedStuff, label text and game-services records, and also objective
 * reward parsing and reading the upgrade tables under a comma-decimal culture. Progress such as
 * banked money and achievement values is seeded straight into the singletons before the menus are
 * clicked. Number and AchievementOf read the shown text and the live achievement list.
 */
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The end screen, the objectives menu and the upgrade menu; objective and achievement payouts.</summary>
public class ProgressMenuTests
{
	static int Number(string shown, string label)
	{
		// Matches the label, an optional colon and an optional space, then digits; in "Distance:
		// 42", group 1 is "42". If nothing matches, int.Parse throws a FormatException.
		return int.Parse(Regex.Match(shown, label + @":? ?(\d+)").Groups[1].Value);
	}

	static Achievement AchievementOf(string description)
	{
		// Prefix match against each template description, first hit wins; returns null when none
		// matches.
		foreach (Achievement a in AchievementHandler.Instance.CurrentAchievements)
			if (a.Template.Description.StartsWith(description)) return a;
		return null;
	}

	[Fact]
	public void End_screen_shows_the_run_pays_rewards_counting_up_and_leads_on()
	{
		using (var game = new TestGame())
		{
			// 95 jumps from earlier runs; 1000 RX in the bank to spend on the way.
			AchievementTemplateLoader.GetTemplate("Jump").Goal.SetCurrentValue(95);
			SavedStuff.Instance.AddMoneyToBank(1000);
			game.Do("click RunButton", "wait 1");
			while (!game.Player.IsDying()) game.Do("swipe up", "wait 0.4");
			// The money label carries " RX" once the end screen is up.
			Assert.True(game.WaitUntil(() => game.Do("show PlayerMoneyLabel").Contains(" RX"), 10));
			string end = game.Do("show NGUI_EndScreen");
			int d = Number(end, "Distance"), r = Number(end, "Rupex");
			Assert.Equal(game.Player.GetMoneyCollected(), r);
			// Score is distance times rupex: 40 m with 12 rupex gives TotalScore:480.
			Assert.Contains("TotalScore:" + d * r, end);
			Assert.Contains("ObjectivePanel_1/Description: Jump 10 times in one run", end);
			// The label first shows the bank plus the run's rupex, before any rewards.
			Assert.Contains("PlayerMoneyLabel: " + (1000 + r) + " RX", end);
			// The objective (50) and the achievement "Jump 100 times in total" (100) are banked; the label counts up.
			Assert.Equal(1000 + r + 150, SavedStuff.Instance.AvailableMoney);
			// The label counts up only by the objective's 50. The achievement's 100 is already
			// banked and is shown later in its own panel.
			Assert.True(game.WaitUntil(() => game.Do("show PlayerMoneyLabel").Contains((1000 + r + 50) + " RX"), 8));
			// Slot 0 now holds a replacement objective that is not about jumping, and panel 1
			// shows it as NewDescription.
			string next = ((Objective)ObjectiveHandler.Instance.CurrentObjectives[0]).Description;
			Assert.DoesNotContain("Jump", next);
			Assert.True(game.WaitUntil(() => game.Do("show ObjectivePanel_1").Contains("NewDescription: " + next), 3));

			// Upgrades while the achievement is still to come: buy a level, back to the end screen.
			game.Do("click UpgradesButton");
			// RestartButton is not shown while the upgrade menu is open.
			Assert.DoesNotContain("RestartButton", game.Do("show NGUI_EndScreen"));
			game.Do("click UpgradePanel/UpgradeButton", "click UpgradePanel/ExitButton");
			// The first dash level costs 500.
			Assert.Equal(1000 + r + 150 - 500, SavedStuff.Instance.AvailableMoney);
			Assert.Contains("PlayerMoneyLabel: " + (1000 + r + 150 - 500) + " RX", game.Do("show NGUI_EndScreen"));
			// After returning, the achievement panel appears with its 100 RX reward.
			Assert.True(game.WaitUntil(() => game.Do("show AchievementPanel").Contains("AchievementDescription: Jump 100 times in total"), 8));
			Assert.True(game.WaitUntil(() => game.Do("show AchievementPanel").Contains("RewardLabel: 100 RX"), 2));

			game.Do("click RestartButton", "wait 2");
			// Restart hides the end screen and starts a new run.
			Assert.Contains("no active object", game.Do("show NGUI_EndScreen"));
			Assert.True(game.Player.GetDistanceTravelled() > 5 && !game.Player.IsDying());
			// MainMenuButton shows once that run ends too, within 20.
			Assert.True(game.WaitUntil(() => game.Do("show MainMenuButton").Contains("[button]"), 20));
			game.Do("click MainMenuButton");
			Assert.Contains("RunButton [button]", game.Do("show NGUI_InGameHud"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Objectives_menu_shows_objectives_high_score_and_achievements_and_reaches_game_services()
	{
		using (var game = new TestGame())
		{
			game.Do("click RunButton");
			Assert.True(game.WaitUntil(() => game.Do("show MainMenuButton").Contains("[button]"), 20));
			game.Do("click MainMenuButton", "click ObjectivesButton");
			string menu = game.Do("show NGUI_ObjectivesMenu");
			// The high score from the earlier run is shown padded to 13 digits, so 480 reads
			// 0000000000480.
			int high = (int)SavedStuff.Instance.GetHighScore();
			Assert.True(high > 0);
			Assert.Contains("HighScoreLabel: " + high.ToString("D13"), menu);
			Assert.Contains("TwitterButton [button]", menu);
			for (int i = 0; i < 3; i++)
			{
				var o = (Objective)ObjectiveHandler.Instance.CurrentObjectives[i];
				// Carriage returns are stripped so each label line ends in a bare \n.
				Assert.Contains("ObjectivesEntry_" + (i + 1) + "/ObjectiveLabel: " + o.Description + "\n", menu.Replace("\r", ""));
				Assert.Contains("ObjectivesEntry_" + (i + 1) + "/RewardLabel: Reward: " + (int)o.Reward + " RX", menu);
			}
			// The menu lists 22 achievements; the Run one shows its progress as current/2000.
			Assert.Equal(22, Regex.Matches(menu, "AchievementNameLabel").Count);
			Assert.Contains("AchievementNameLabel: Run " + AchievementOf("Run").CurrentValue + "/2000 meters in total", menu);
			game.Do("click LeaderboardButton");
			// Pressing the leaderboard button posts the high score, and the game log records it.
			Assert.Contains("HighScore: " + high, game.Log);
			game.Do("click AchievementsButton");
			foreach (var record in Services.GameServices.Records)
				if (record.Key.StartsWith("achievement:")) Assert.Contains(record.Key.Substring(12) + ": " + record.Value, game.Log);
			game.Do("click BackgroundPanel/ExitButton");
			Assert.Contains("RunButton [button]", game.Do("show NGUI_InGameHud"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Upgrade_menu_buys_levels_to_max_with_the_achievement_and_refuses_too_little_money()
	{
		using (var game = new TestGame())
		{
			// 41000 is spent exactly on the five dash levels. The 1000 payout for the full dash
			// then buys the 500 kite level.
			SavedStuff.Instance.AddMoneyToBank(41000);
			game.Do("click UpgradeButton");
			string menu = game.Do("show 1_DashSkillEntry");
			Assert.Contains("SkillLevelLabel: 00", menu);
			Assert.Contains("SkillPriceLabel: 500", menu);
			Assert.Contains("CurrentMoneyLabel: 41000", game.Do("show CurrentMoneyLabel"));
			game.Do("click UpgradePanel/UpgradeButton");
			Assert.Equal(40500, SavedStuff.Instance.AvailableMoney);
			Assert.Equal(1, SavedStuff.Instance.GetActiveIndex(UpgradeTypes.DASH));
			// Level 1 lowers DashCost to 35. At MAX it is 15, and a dash then cuts danger time by
			// 0.35.
			Assert.Equal(35f, game.Game.PlayerStats.DashCost);
			Assert.Contains("SkillPriceLabel: 1500", game.Do("show 1_DashSkillEntry"));
			Assert.True(game.WaitUntil(() => game.Do("show CurrentMoneyLabel").Contains("CurrentMoneyLabel: 40500"), 2));
			// Four more clicks take the dash from level 1 to MAX.
			for (int i = 0; i < 4; i++) game.Do("click UpgradePanel/UpgradeButton");
			// The last level is bought; "Fully upgrade the dash" pays 1000 once.
			menu = game.Do("show NGUI_UpgradeMenu");
			Assert.Contains("1_DashSkillEntry/SkillLevelLabel: MAX", menu);
			Assert.Contains("1_DashSkillEntry/SkillPriceLabel: Fully upgraded", menu);
			Assert.Contains("AchievementDescriptionLabel: Fully upgrade the dash", menu);
			Assert.Contains("AchievementRewardLabel: 1000 rx", menu);
			Assert.Equal(1000, SavedStuff.Instance.AvailableMoney);
			Assert.Equal(15f, game.Game.PlayerStats.DashCost);
			Assert.Equal(0.35f, game.Game.PlayerStats.DashDangerTimeReduction, 3);
			// Selecting the kite entry makes it the target of UpgradeButton.
			game.Do("click 3_KiteSkillEntry/SkillFrameSprite", "click UpgradePanel/UpgradeButton");
			Assert.Equal(500, SavedStuff.Instance.AvailableMoney);
			// Kite level 2 costs 1500: refused.
			game.Do("click UpgradePanel/UpgradeButton");
			Assert.Equal(500, SavedStuff.Instance.AvailableMoney);
			Assert.Contains("SkillLevelLabel: 01", game.Do("show 3_KiteSkillEntry"));
			// Kite level 1 sets KiteGravity to 0.45.
			Assert.Equal(0.45f, game.Game.PlayerStats.KiteGravity, 3);
			// A dash in the run costs the bought energy.
			game.Do("click UpgradePanel/ExitButton", "click RunButton", "wait 2", "click DashButton");
			// With the DashCost of 15 bought above, one dash leaves the bar at 0.85.
			Assert.Contains("EnergyBar = 0.85", game.Do("show EnergyBar"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Each_achievement_tier_pays_once_the_last_one_included()
	{
		using (var game = new TestGame())
		{
			// Unlock Lali (goal 1500 = its max): met once, the character becomes unlockable.
			AchievementTemplateLoader.GetTemplate("Unlock1").Goal.SetCurrentValue(1500);
			// Jump at its last tier: step 24, goal 4900 (the next, 5100, is past the max 5000).
			Achievement jump = AchievementOf("Jump");
			// Moves to step 24 and calls Update, then sets progress to exactly 4900, that step's
			// goal.
			for (int i = 0; i < 24; i++) jump.MoveToNextStep();
			jump.Update();
			jump.Template.Goal.SetCurrentValue(4900);
			// One check marks Lali's criteria met and pays the Jump tier, so the bank holds 4900.
			AchievementHandler.Instance.CheckForCompletedAchievement();
			Assert.Equal(1, SavedStuff.Instance.GetCriteriasMetList()[(int)PlayerAvataretards.Lali].Get());
			Assert.Equal(4900, SavedStuff.Instance.AvailableMoney);
			Assert.True(jump.FullyCompleted);
			// A second check pays nothing more, because a fully completed achievement is not paid
			// twice.
			AchievementHandler.Instance.CheckForCompletedAchievement();
			Assert.Equal(4900, SavedStuff.Instance.AvailableMoney);
			game.Do("click ObjectivesButton");
			string menu = game.Do("show AchievementPanel");
			Assert.Contains("AchievementNameLabel: Jump 4900 times in total", menu);
			Assert.Contains("AchievementNameLabel: Unlock Lali", menu);
			// Both achievements show Fully Completed! in the panel.
			Assert.Equal(2, Regex.Matches(menu, "Fully Completed!").Count);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Upgrade_tables_read_the_same_where_the_decimal_separator_is_a_comma()
	{
		using (new TestGame())
		{
			// Under this culture, "," is the decimal separator and "." groups digits. The asserts
			// check that the loaded radii still read as 5.5 and 0.5.
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			CultureInfo.CurrentCulture = comma;
			try
			{
				AvailableUpgrades upgrades = new AvailableUpgrades();
				upgrades.LoadAvailableUpgrades();
				Assert.Equal(5.5f, upgrades.MagnetUpgrades[1].Radius);
				Assert.Equal(0.5f, upgrades.PowerSmashUpgrades[1].Radius);
			}
			finally
			{
				// Restored in finally, so later code parses under the invariant culture even when
				// an assert fails.
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
		}
	}

	[Fact]
	public void A_reward_formula_may_start_with_a_number()
	{
		DataTable table = new DataTable();
		// Seven unnamed columns. The sixth holds the reward formula 100+x, where x is the value
		// passed to ParseRewardString.
		for (int i = 0; i < 7; i++) table.Columns.Add();
		table.Rows.Add("Jump", "", "10", "100", "5", "100+x", "Jump X times in one run");
		ObjectiveTemplate template = new ObjectiveTemplate();
		template.Init(table.Rows[0], true);
		// With x = 10, 100+10 gives 110.
		Assert.Equal(110f, template.ParseRewardString(10));
	}
}
