using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Lane changes, jump / double jump / kite, slide and pile drive, dash: played with the host's gestures and keys on
/// the Easy roofs (a fence in each outer lane, a wall in lane 0 behind them).
/// </summary>
public class MovementTests
{
	const string Frame = "wait 0.0333";

	static TestGame Run()
	{
		var game = new TestGame();
		game.Do("click RunButton");
		Assert.True(game.WaitUntil(() => !game.Player.IsWaitingToStart() && game.Game.GetTutorialType() == Tutorials.Nothing, 6));
		return game;
	}

	// The nearest roof object of that prefab still ahead of the runner's face in lane z.
	static RoofObject Ahead(string name, float z)
	{
		return Object.FindObjectsOfType(typeof(RoofObject)).Cast<RoofObject>()
			.Where(o => o.name.StartsWith(name) && o.gameObject.activeInHierarchy && o.transform.position.z == z && o.transform.position.x > 8)
			.OrderBy(o => o.transform.position.x).First();
	}

	static bool KiteShown(TestGame game)
	{
		Transform kite = Helper.FindChildTransformIncludeInactive(game.Player.gameObject, "Kite(Clone)");
		return kite != null && kite.gameObject.activeInHierarchy;
	}

	[Fact]
	public void Lanes_change_both_ways_and_a_wall_knocks_back()
	{
		using (var game = Run())
		{
			Player p = game.Player;
			game.Do("swipe left", "wait 0.2", "swipe left", "wait 0.2");
			Assert.Equal(3f, p.GetPosition().z);
			game.Do("key RightArrow", "wait 0.2");
			Assert.Equal(0f, p.GetPosition().z);
			game.Do("swipe right", "wait 0.2", "swipe right", "wait 0.2");
			Assert.Equal(-3f, p.GetPosition().z);
			game.Do("key LeftArrow", "wait 0.2");
			Assert.Equal(0f, p.GetPosition().z);

			RoofObject wall = Ahead("Wall", -3);
			Assert.True(game.WaitUntil(() => wall.transform.position.x < 11, 4));
			game.Do("swipe right");
			Assert.True(game.WaitUntil(() => p.DangerTime > 0, 0.2f));
			// A hit slows the runner, and tumbling keeps him slow for more than one physics step.
			game.Do(Frame);
			Assert.True(p.GetSpeed() < game.Game.CurrentSpeed, "speed " + p.GetSpeed());
			game.Do("wait 0.2");
			Assert.Equal(0f, p.GetPosition().z);
			Assert.False(p.IsDying());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Jump_twice_then_kite_until_landing_or_dive()
	{
		using (var game = Run())
		{
			Player p = game.Player;
			game.Do("swipe up", "wait 0.1");
			Assert.False(p.IsGrounded());
			game.Do("swipe up", "wait 0.1");
			Assert.False(KiteShown(game));
			float y = p.GetPosition().y;
			game.Do("swipe up", Frame);
			Assert.True(KiteShown(game));
			Assert.True(p.GetPosition().y > y);
			Assert.True(game.WaitUntil(() => p.IsGrounded(), 4));
			Assert.False(KiteShown(game));

			// Diving out of the kite only closes it: no pile drive.
			game.Do("swipe up", "wait 0.1", "swipe up", "wait 0.1", "swipe up", "wait 0.3", "swipe down");
			Assert.False(KiteShown(game));
			Assert.False(p.PileDrived());
			Assert.True(game.WaitUntil(() => p.IsGrounded(), 2));
			Assert.False(p.IsDying());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Slide_then_pile_drive_smashes_a_fence()
	{
		using (var game = Run())
		{
			Player p = game.Player;
			game.Do("key DownArrow");
			Assert.True(p.IsSliding());
			game.Do("swipe left");
			RoofObject fence = Ahead("Fence", 3);
			Assert.True(game.WaitUntil(() => fence.transform.position.x < 16.5f, 4));
			// Too close to the roof: the dive is refused.
			game.Do("swipe up", "swipe down");
			Assert.False(p.PileDrived());
			Assert.False(p.IsSliding());
			game.Do("wait 0.35", "swipe down");
			Assert.True(p.PileDrived());
			Assert.True(game.WaitUntil(() => p.IsGrounded(), 1));
			Assert.False(fence.collider.enabled);
			Assert.Equal(0f, p.DangerTime);
			Assert.Contains("ComboCounter: 2", game.Do("show ComboPanel"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Dash_by_taps_button_and_space_breaks_fences_and_shortens_a_chase()
	{
		using (var game = Run())
		{
			Player p = game.Player;
			game.Do("swipe left");
			RoofObject fence = Ahead("Fence", 3);
			Assert.True(game.WaitUntil(() => fence.transform.position.x < 13, 4));
			game.Do("tap", "tap");
			Assert.True(p.IsDashing());
			Assert.True(game.WaitUntil(() => !fence.collider.enabled, 0.3f));
			Assert.Equal(0f, p.DangerTime);
			game.Do("swipe up");
			Assert.False(p.IsDashing());
			Assert.True(game.WaitUntil(() => p.IsGrounded(), 1.5f));

			p.HitObstacle();
			float danger = p.DangerTime;
			game.Do("click DashButton");
			Assert.True(p.IsDashing());
			Assert.InRange(danger - p.DangerTime, 3f, 3.1f);
			game.Do("wait 0.1");
			Assert.True(p.GetSpeed() > 2 * game.Game.CurrentSpeed);
			game.Do("swipe up");
			Assert.Contains("EnergyBar = 0.20", game.Do("show EnergyPanel"));
			// Out of energy: the button takes no click, and space is refused.
			Assert.Contains("cannot be clicked now", game.Do("click DashButton"));
			game.Do("key Space");
			Assert.False(p.IsDashing());
			Assert.Contains("EnergyBar = 0.20", game.Do("show EnergyPanel"));
			p.GiveEnergy(1);
			game.Do("key Space");
			Assert.True(p.IsDashing());

			// Dashes that use up the danger time end the chase (the police are removed: not below 0).
			while (p.DangerTime > 0) p.ReduceDangerTimeBasedOnUpgrade();
			Assert.Equal(0f, p.DangerTime);
			Assert.Equal("", game.Errors);
		}
	}
}
