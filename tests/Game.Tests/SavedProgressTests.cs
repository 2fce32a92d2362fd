/*
 * Checks progress kept in SavedStuff against the menus that change it: character select and
 * bail-out, the shop under Services.Billing's switches, option sliders, cloud save and load
 * through Services.CloudSave, sharing, and progress after a quit and a new start. State is seeded
 * through the Saved singleton and read back after clicks, or after a new TestGame built from the
 * previous prefs. Billing approval and internet reachability are changed inside try blocks and
 * restored in finally, so a failed assert does not leave them set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Character select, shop, options, cloud save and sharing, and the progress kept between starts.</summary>
public class SavedProgressTests
{
	static SavedStuff Saved { get { return SavedStuff.Instance; } }

	[Fact]
	public void Character_select_bails_out_only_with_criteria_and_money_and_activates_unlocked_ones()
	{
		using (var game = new TestGame())
		{
			// 1500 covers one 1000 bail with 500 left. Lali and Zafar meet their criteria, and
			// Choocha does not.
			Saved.AddMoneyToBank(1500);
			Saved.MakeCharacterUnlockable(PlayerAvataretards.Lali);
			Saved.MakeCharacterUnlockable(PlayerAvataretards.Zafar);
			game.Do("click CharacterSelectionButton", "click ChoochaButton");
			string choocha = game.Do("show JailedPanel");
			// Choocha's criterion is unmet at 0 of 600, so there is no bail-out button.
			Assert.Contains("Avoid 600 cops (0 / 600)", choocha);
			Assert.DoesNotContain("BailOutButton", choocha);

			game.Do("click LaliButton");
			Assert.Contains("BailOutButton [button]", game.Do("show JailedPanel"));
			// Bailing out Lali costs 1000 and makes her the active avatar.
			game.Do("click BailOutButton", "wait 0.2");
			Assert.Equal(500, Saved.AvailableMoney);
			Assert.Equal(PlayerAvataretards.Lali, game.Player.ActiveAvatar.AvatarType);

			// Criteria met but 500 < 1000, while the counter still shows more than the price.
			game.Do("click ZafarButton");
			string zafar = game.Do("show BackgroundPanel");
			Assert.Matches(@"OwnedRupexLabel: 1\d{3} RX", zafar);
			Assert.DoesNotContain("BailOutButton", zafar);
			// Clicking the absent button changes nothing, and Zafar stays locked.
			game.Do("click BailOutButton", "wait 1");
			Assert.Equal(0, Saved.GetUnlockedCharacters()[(int)PlayerAvataretards.Zafar].Get());

			game.Do("click HunnyButton");
			Assert.Equal(PlayerAvataretards.Hunny, game.Player.ActiveAvatar.AvatarType);
			game.Do("click LaliButton");
			// Lali is at avatar index 1.
			Assert.Equal(1, Saved.GetActiveAvatarIndex());
			Assert.Equal(PlayerAvataretards.Lali, game.Player.ActiveAvatar.AvatarType);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Shop_grants_goods_only_for_paid_purchases()
	{
		using (var game = new TestGame())
		{
			game.Do("click ShopButton", "click KeysShopEntry/BuyButton");
			// With approval off, the purchase fails.
			Assert.Contains("Purchase failed Payment not completed", game.Do("show InformationLabel"));
			game.Do("click InformationPanel/OkButton");
			// With billing unsupported, shopping is refused outright.
			Services.Billing.Supported = false;
			game.Do("click StartComboShopEntry/BuyButton");
			Assert.Contains("Shopping not possible", game.Do("show InformationLabel"));
			game.Do("click InformationPanel/OkButton");
			Assert.Equal(0, Saved.AvailableMoney);
			Assert.False(Saved.UnbailedAll || Saved.StartWith10Combo);
			// Only the starting character is unlocked.
			Assert.Equal(1, Saved.GetUnlockedCharacters().Sum(e => e.Get()));

			Services.Billing.Supported = true;
			Services.Billing.Approve = true;
			try
			{
				// The message each row's purchase must show, matched by index.
				string[] said = { "100 000 added", "1 000 000 added", "10 000 000 added", "10x combo start bought", "Golden keys bought" };
				string[] rows = { "SmallRupex", "MediumRupex", "BigRupex", "StartCombo", "Keys" };
				for (int i = 0; i < rows.Length; i++)
				{
					game.Do("click " + rows[i] + "ShopEntry/BuyButton");
					Assert.Contains(said[i], game.Do("show InformationLabel"));
					game.Do("click InformationPanel/OkButton");
				}
			}
			finally
			{
				// Reset in finally, so later purchases are not approved by default.
				Services.Billing.Approve = false;
			}
			// Gives the money counter time to settle.
			game.Do("wait 1.5");
			string shop = game.Do("show NGUI_ShopMenu");
			// 100000 + 1000000 + 10000000 = 11100000.
			Assert.Contains("CurrentMoneyLabel: 11100000 Rx", shop);
			// Rupex can be bought again, while the one-time goods lose their buy buttons.
			Assert.Contains("SmallRupexShopEntry/BuyButton [button]", shop);
			Assert.DoesNotContain("StartComboShopEntry/BuyButton", shop);
			Assert.DoesNotContain("KeysShopEntry/BuyButton", shop);
			// The keys unlock all five characters.
			Assert.Equal(5, Saved.GetUnlockedCharacters().Sum(e => e.Get()));
			Assert.True(Saved.UnbailedAll);

			game.Do("click BackgroundPanel/ExitButton", "click RunButton", "wait 2");
			// The bought start combo opens the run at 10.
			Assert.Contains("ComboCounter: 10", game.Do("show ComboCounter"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Option_sliders_set_music_and_sound_volumes()
	{
		using (var game = new TestGame())
		{
			// Slider values of 0.3 and 0.2 set the music and sound volumes, which are checked
			// during a run.
			game.Do("click OptionButton", "slide Slider_BGM 0.3", "slide Slider_SFX 0.2", "click Panel/ExitButton", "click RunButton", "wait 3");
			AudioSource music = GameObject.Find("Music").audio;
			Assert.True(music.isPlaying);
			Assert.Equal(0.3f, music.volume, 3);
			// The player's run sound is picked from its audio sources by clip.
			AudioSource run = game.Player.GetComponents<AudioSource>().First(s => s.clip == game.Player.m_RunSound);
			Assert.True(run.isPlaying);
			Assert.Equal(0.2f, run.volume, 3);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Cloud_save_and_load_go_through_sign_in_and_dialogs()
	{
		using (var game = new TestGame())
		{
			try
			{
				// Reachability is set to none to get the no-connection message, and restored in
				// finally.
				Application.internetReachability = NetworkReachability.NotReachable;
				game.Do("click CloudSaveButton");
				Assert.Contains("No internet connection", game.Do("show InformationLabel"));
				game.Do("click InformationPanel/OkButton");
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			// The first load click only signs in; the dialog comes with the second click.
			game.Do("click CloudLoadButton");
			Assert.True(Services.CloudSave.SignedIn);
			game.Do("click CloudLoadButton", "click YesButton");
			Assert.Contains("Loading failed!", game.Do("show InformationLabel"));
			game.Do("click InformationPanel/OkButton");

			Saved.AddMoneyToBank(300);
			foreach (PlayerAvataretards who in new[] { PlayerAvataretards.Lali, PlayerAvataretards.Zafar, PlayerAvataretards.Bholi })
				Saved.UnlockCharacter(who);
			// Index 4 is Bholi, as the load below confirms.
			Saved.SetActiveAvatarIndex(4);
			game.Do("click CloudSaveButton");
			Assert.Contains("Sure you want to SAVE?", game.Do("show DialogLabel"));
			game.Do("click YesButton");
			Assert.Contains("Data saved to cloud!", game.Do("show InformationLabel"));
			game.Do("click InformationPanel/OkButton");

			// Local state is changed after saving; No on the load dialog leaves it untouched.
			Saved.WithdrawMoney(300);
			Saved.SetActiveAvatarIndex(0);
			game.Do("click CloudLoadButton", "click NoButton");
			Assert.Equal(0, Saved.AvailableMoney);
			// Yes restores the saved 300 and avatar 4.
			game.Do("click CloudLoadButton", "click YesButton");
			Assert.Contains("Cloud data loaded!", game.Do("show InformationLabel"));
			Assert.Equal(300, Saved.AvailableMoney);
			Assert.Equal(PlayerAvataretards.Bholi, game.Player.ActiveAvatar.AvatarType);
			// Three of the four are out: the golden keys are still for sale.
			Assert.False(Saved.UnbailedAll);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Sharing_the_high_score_posts_and_counts_the_achievement()
	{
		using (var game = new TestGame())
		{
			game.Do("click ObjectivesButton");
			// There is no share button in the objectives menu before a run.
			Assert.DoesNotContain("FacebookButton", game.Do("show NGUI_ObjectivesMenu"));
			game.Do("click BackgroundPanel/ExitButton", "click RunButton");
			// The share button on the end screen appears once the run ends.
			Assert.True(game.WaitUntil(() => game.Do("show EndScreenPanel").Contains("FacebookButton [button]")));
			game.Do("click EndScreenPanel/FacebookButtonPanel/FacebookButton", "click EndScreenPanel/TwitterButtonPanel/TwitterButton");
			string score = Saved.GetHighScore().ToString();
			Assert.Contains("new highscore of " + score + " points", game.Log);
			Assert.Contains("I just got " + score + " points", game.Log);
			// Two posts from the end screen count 1; two more from the objectives menu bring the
			// count to 2.
			Assert.Equal(1, Services.GameServices.Records["achievement:SHARETHEJOY"]);

			game.Do("click MainMenuButton", "wait 1", "click ObjectivesButton", "click BackgroundPanel/FacebookButton", "click BackgroundPanel/TwitterButton");
			Assert.Contains("My highscore playing Norterix Rooftop Runner for Android is " + score, game.Log);
			Assert.Contains("highscore on Android is a whopping " + score + " points", game.Log);
			Assert.Equal(2, Services.GameServices.Records["achievement:SHARETHEJOY"]);
			Assert.Equal("", game.Errors);
		}
	}

	// What the game holds of the saved progress.
	static string Progress(TestGame game)
	{
		// Joins money, high score, dash level, tutorial flag, avatar, unlocked flags as digits,
		// and the objective and completed achievement text with "|", so two states compare as one
		// string. Unlocked flags 1,0,1,0,0 read 10100.
		return string.Join("|", Saved.AvailableMoney, Saved.GetHighScore(), Saved.GetActiveIndex(UpgradeTypes.DASH), Saved.FinishedTutorial,
			game.Player.ActiveAvatar.AvatarType, string.Concat(Saved.GetUnlockedCharacters().Select(e => e.Get())),
			string.Join(";", ObjectiveHandler.ObjectiveGUIObserver.GetActiveObjectives().Select(o => o.CurrentObjective.Description)),
			string.Join(";", AchievementHandler.AchievementGUIObserver.GetCompletedAchievements().Select(a => a.CompletedDescription)));
	}

	[Fact]
	public void Progress_is_back_after_quit_and_a_new_start()
	{
		var game = new TestGame();
		try
		{
			Saved.AddMoneyToBank(1500);
			Saved.MakeCharacterUnlockable(PlayerAvataretards.Zafar);
			// Zafar is made unlockable and then bailed out as Avatars[2].
			Saved.UnlockCharacterByBail(game.Player.Avatars[2]);
			Assert.True(game.Game.AvailableUpgrades.GetNextUpgrade(UpgradeTypes.DASH).TryBuy());
			Saved.SetActiveAvatarIndex(2);
			game.Player.SetActiveAvatar(2);
			game.Do("click RunButton", "wait 1");
			// The run's jumps as Player reports them at the end of the run.
			((IObjectivePlayerObserver)ObjectiveHandler.Instance.CurrentObjectives[0]).TimesJumped(10);
			// Waits for the replacement objective to show.
			Assert.True(game.WaitUntil(() => game.Do("show NewDescription").Contains("NewDescription:")));
			Saved.FinishTutorial();
			string before = Progress(game);
			Assert.DoesNotContain("Jump 10 times", before);
			// Zafar is active, and characters 0 and 2 are unlocked.
			Assert.Contains("|Zafar|10100|", before);
			Assert.Equal("", game.Errors);

			game.Do("quit");
			game.Dispose();
			// The new TestGame is built from the old one's prefs, so only what was saved carries
			// over.
			game = new TestGame(false, game.Prefs);
			Assert.Equal(before, Progress(game));
			game.Do("click RunButton", "wait 2");
			// A tutorial finished before quitting is not shown again.
			Assert.DoesNotContain("Tutorial", game.Do("show TutorialPanel"));
			Assert.Equal("", game.Errors);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void Golden_keys_keep_the_characters_from_before_through_restarts_and_a_second_unlock()
	{
		var game = new TestGame();
		try
		{
			Saved.MakeCharacterUnlockable(PlayerAvataretards.Lali);
			// Approval is on only for the key purchase and reset in finally.
			Services.Billing.Approve = true;
			try
			{
				game.Do("click ShopButton", "click KeysShopEntry/BuyButton", "click InformationPanel/OkButton");
			}
			finally
			{
				Services.Billing.Approve = false;
			}
			Assert.True(Saved.UnbailedAll);
			// Each Restart returns a new TestGame, and the keys and unlocks persist through it.
			game = game.Restart();
			Saved.UnlockAllCharacters();
			game = game.Restart();
			// Restoring brings back the state from before the keys: only character 0 unlocked,
			// Lali's criteria still met, and UnbailedAll false.
			Saved.RestoreCharactersToBeforeKeyBought();
			Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Saved.GetUnlockedCharacters().Select(e => e.Get()));
			Assert.Equal(new[] { 1, 1, 0, 0, 0 }, Saved.GetCriteriasMetList().Select(e => e.Get()));
			Assert.False(Saved.UnbailedAll);
			Assert.Equal("", game.Errors);
		}
		finally
		{
			game.Dispose();
		}
	}
}
