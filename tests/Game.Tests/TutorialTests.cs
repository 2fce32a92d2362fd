/*
 * Drives the game with its tutorial enabled and checks it step by step against Steps: wait for a
 * step, match its type and prompt, confirm the run is held, then give the gesture and confirm the
 * step closes. Each test then starts a second game on the same prefs folder to check what was
 * saved, a finished tutorial being skipped and an unfinished one starting again from the
 * introduction.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// Each step of the host's tutorial piece, in order: the prompt it shows and the gesture that lets the run go on.
	static readonly string[] Steps =
	{
		"Introduction|IntroTutorial|tap", "Strafe|StrafeTutorial|swipe left", "Jump|JumpTutorial|swipe up",
		"Slide|SlideTutorial|swipe down", "Dash|DashTutorial|tap,tap", "PileDrive1|PileDriveTutorial|swipe up",
		"PileDrive2|PileDriveTutorial|swipe down", "DoubleJump1|DoubleJumpTutorial|swipe up",
		"DoubleJump2|DoubleJumpTutorial|swipe up", "Kite|KiteTutorial|swipe up", "EndOfTutorial|OutroTutorial|tap",
	};

	/// <summary>
	/// Relies on the order of Tutorials: only values after InTutorial count as a shown step, so
	/// InTutorial itself reads as false.
	/// </summary>
	static bool InStep(Game game)
	{
		return game.GetTutorialType() > Tutorials.InTutorial;
	}

	[Fact]
	public void First_start_teaches_each_step_holding_the_run_and_later_starts_skip_it()
	{
		string prefs;
		using (var game = new TestGame(false))
		{
			game.Do("click RunButton");
			foreach (string step in Steps)
			{
				// Fields are type name, panel prefix and comma-separated commands;
				// "Dash|DashTutorial|tap,tap" sends two taps.
				string[] s = step.Split('|');
				Assert.True(game.WaitUntil(() => InStep(game.Game)), "no step after " + step);
				Assert.Equal(s[0], game.Game.GetTutorialType().ToString());
				Assert.Contains(s[1] + "/Label", game.Do("show TutorialPanel"));
				// The run stops from the next frame on.
				game.Do("wait 0.03");
				// Sampled after settling, this distance must stay the same over the next 0.3 s of
				// frames.
				float distance = game.Player.GetDistanceTravelled();
				game.Do("wait 0.3");
				Assert.Equal(s[0], game.Game.GetTutorialType().ToString());
				Assert.Equal(distance, game.Player.GetDistanceTravelled());
				Assert.False(SavedStuff.Instance.FinishedTutorial);
				game.Do(s[2].Split(','));
				Assert.False(InStep(game.Game), s[0] + " not taken");
				Assert.Equal("", game.Do("show TutorialPanel"));
			}
			Assert.Equal(Tutorials.Nothing, game.Game.GetTutorialType());
			Assert.True(SavedStuff.Instance.FinishedTutorial);
			Assert.Equal("", game.Errors);
			// Kept so the second game loads this game's saved state.
			prefs = game.Prefs;
			game.Do("quit");
		}
		using (var game = new TestGame(false, prefs))
		{
			game.Do("click RunButton", "wait 3");
			Assert.Equal(Tutorials.Nothing, game.Game.GetTutorialType());
			Assert.Null(GameObject.Find("TutorialPiece"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void A_tutorial_left_unfinished_comes_back_on_the_next_start()
	{
		string prefs;
		using (var game = new TestGame(false))
		{
			game.Do("click RunButton");
			Assert.True(game.WaitUntil(() => InStep(game.Game)));
			// One tap answers only the introduction, so quitting here leaves the tutorial
			// unfinished.
			game.Do("tap", "wait 0.5", "quit");
			prefs = game.Prefs;
		}
		using (var game = new TestGame(false, prefs))
		{
			game.Do("click RunButton");
			Assert.True(game.WaitUntil(() => InStep(game.Game)));
			Assert.Contains("IntroTutorial/Label", game.Do("show TutorialPanel"));
			Assert.Equal("", game.Errors);
		}
	}
}
