/*
 * Each fact starts a run from the menu and hides every roof object the level placed. It then drops
 * prefab copies a set distance ahead of the runner and checks the outcome through HUD text, player
 * state, animations, audio and game-services records. Run, Put and Pieces all work on the live
 * scene found through Object.FindObjectsOfType. Put parents each copy to the rightmost active
 * level piece, so the copy moves with the level. Every fact ends by asserting that no errors were
 * logged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pickups, obstacles and the police chase, the gangster, falls, gates and the cat, played on a started run.</summary>
public class PickupObstacleTests
{
	// Starts a run and clears the roof objects the level holds, so only those a test puts down are met.
	static TestGame Run()
	{
		var game = new TestGame();
		game.Do("click RunButton");
		// The tutorial type must reach Nothing within the wait limit, so the runner is in play
		// before the level's objects are cleared.
		Assert.True(game.WaitUntil(() => game.Game.GetTutorialType() == Tutorials.Nothing, 5));
		// Deactivating every roof object the level placed means that pickups, hits and combo
		// points come only from what a fact puts down.
		foreach (RoofObject r in Object.FindObjectsOfType(typeof(RoofObject))) r.gameObject.SetActive(false);
		return game;
	}

	// A copy of a roof object prefab, `ahead` units in front of the runner in a lane, riding on the level.
	static T Put<T>(string prefab, float ahead, int lane = 1, string without = null) where T : RoofObject
	{
		// Loads the prefab from Resources under Prefabs/RoofObjects; the copy is cast to
		// GameObject so its children and components can be reached.
		var go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/RoofObjects/" + prefab));
		// Moves the named child out of the copy's hierarchy. The Rupex fact uses this to drop the
		// spinning part ToRotate.
		if (without != null) go.transform.Find(without).parent = null;
		T roofObject = go.GetComponent<T>();
		// The runner's position is read first, so the offset is measured from where the runner
		// stands right now.
		Vector3 at = Game.Instance.Player.GetPosition();
		// Pieces orders by x, so Last is the rightmost active piece, and the copy scrolls with it.
		// If Pieces is empty, Last throws.
		go.transform.parent = Pieces().Last().transform;
		// Lane maps to z as 3*lane-3, so lane 0 is at -3, lane 1 at 0 and lane 2 at 3. Pickups sit
		// 1 unit higher than obstacles.
		go.transform.position = new Vector3(at.x + ahead, at.y + (roofObject is Pickup ? 1 : 0), 3 * lane - 3);
		roofObject.Init();
		roofObject.Restart();
		return roofObject;
	}

	static IEnumerable<LevelPiece> Pieces()
	{
		// Side buildings are left out. Ordering by Position.x makes First the leftmost piece, and
		// Skip(1) gives the pieces ahead of it.
		return Object.FindObjectsOfType(typeof(LevelPiece)).Cast<LevelPiece>().Where(p => p.Active() && !(p is SideBuildings)).OrderBy(p => p.Position.x);
	}

	/// <summary>
	/// Text dump of the in-game HUD, searched for labels such as ComboCounter and EnergyBar.
	/// </summary>
	static string Hud(TestGame game) { return game.Do("show NGUI_InGameHud"); }

	static long Achieved(string id)
	{
		long count;
		// TryGetValue leaves count at 0 when the key is missing, so an achievement that was never
		// reported reads as 0.
		Services.GameServices.Records.TryGetValue("achievement:" + id, out count);
		return count;
	}

	[Fact]
	public void Rupex_pay_their_value_times_the_combo_with_rising_pitch()
	{
		using (var game = Run())
		{
			Put<RemoveDangerTimePowerup>("RemoveDanger", 2);
			// The second one has no spinning part.
			Rupex[] rupex = { Put<Rupex>("SmallRupees", 4), Put<Rupex>("SmallRupees", 5, 1, "ToRotate"), Put<Rupex>("PaperMoney", 6) };
			game.Do("wait 0.5");
			// The HUD combo of 2 is the multiplier in the money total: 2 × (1 + 1 + 10) = 24.
			Assert.Contains("ComboCounter: 2", Hud(game));
			Assert.Equal(2 * (1 + 1 + 10), game.Player.GetMoneyCollected());
			// Pitches are rounded to two places so the float steps compare exactly. Each pickup in
			// the chain plays 0.05 higher: 1, 1.05, 1.1.
			Assert.Equal(new[] { 1f, 1.05f, 1.1f }, rupex.Select(r => (float)System.Math.Round(r.audio.pitch, 2)));
			game.Do("wait 0.6");
			// After a further 0.6 with no pickups, the game's pickup pitch is back at 1.
			Assert.Equal(1f, game.Game.GetPickupPitch());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Magnet_pulls_pickups_in_from_the_next_lane_for_its_time()
	{
		using (var game = Run())
		{
			// The magnet lasts 1. The rupex at x 8, 10 and 12 in lane 2 are pulled in from the
			// next lane, worth 1 each.
			game.Game.PlayerStats.MagnetTime = 1;
			Put<Magnet>("Magnet", 2);
			for (int x = 8; x < 14; x += 2) Put<Rupex>("SmallRupees", x, 2);
			game.Do("wait 0.8");
			Assert.Equal(3, game.Player.GetMoneyCollected());
			game.Do("wait 0.5");
			Assert.False(game.Player.IsMagnetic());
			// By now the magnet has worn off, so this lane-2 rupee is missed and the money stays
			// at 3.
			Put<Rupex>("SmallRupees", 8, 2);
			game.Do("wait 0.6");
			Assert.Equal(3, game.Player.GetMoneyCollected());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Energy_drink_refills_energy_and_adds_a_combo_point_when_full()
	{
		using (var game = Run())
		{
			// A dash on Space spends energy, leaving the bar at 0.60.
			game.Do("key Space", "wait 0.6");
			Assert.Contains("EnergyBar = 0.60", Hud(game));
			// The drink at 3 lifts the bar from 0.60 to 0.90. The one at 12 fills it to 1.00 and
			// adds a combo point, and a third drink taken while full adds another.
			Put<EnergyDrink>("BlueBull", 3);
			Put<EnergyDrink>("BlueBull", 12);
			game.Do("wait 0.3");
			Assert.Contains("EnergyBar = 0.90", Hud(game));
			game.Do("wait 0.6");
			Assert.Contains("EnergyBar = 1.00", Hud(game));
			Assert.Contains("ComboCounter: 1", Hud(game));
			Put<EnergyDrink>("BlueBull", 3);
			game.Do("wait 0.3");
			Assert.Contains("ComboCounter: 2", Hud(game));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Lottery_ticket_swaps_the_patterns_ahead_for_bonus_ones_until_it_ends()
	{
		using (var game = Run())
		{
			// Waits until the leftmost active piece is a ConstructedLevelPiece before roof
			// patterns are read.
			Assert.True(game.WaitUntil(() => Pieces().First() is ConstructedLevelPiece, 6));
			game.Game.PlayerStats.BonusTime = 1.5f;
			Put<BonusPowerup>("Bonus", 2);
			// Within 1, every piece after the first carries a Bonus pattern; the first piece,
			// already underfoot, keeps its own.
			Assert.True(game.WaitUntil(() => Pieces().Skip(1).All(p => ((ConstructedLevelPiece)p).RoofPattern.Difficulty == Difficulty.Bonus), 1));
			// BonusTime is 1.5, so the bonus ends, and pieces from the third onward are no longer
			// Bonus.
			Assert.True(game.WaitUntil(() => Pieces().Skip(2).All(p => ((ConstructedLevelPiece)p).RoofPattern.Difficulty != Difficulty.Bonus), 2.5f));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Obstacle_hits_start_the_chase_then_lethal_mode_then_the_police_catch()
	{
		using (var game = Run())
		{
			Put<RoofObject>("Crate", 3);
			game.Do("wait 0.4");
			// The first hit sets DangerTime to 30; precision 0 compares the values rounded to
			// whole numbers.
			Assert.Equal(30, game.Player.DangerTime, 0);
			string hud = Hud(game);
			// Only panel 1 marks the first chase stage. The second hit shows panel 2, and the
			// third ends the run with the cop playing Catching.
			Assert.Contains("DangerTimeBarPanel_1", hud);
			Assert.DoesNotContain("DangerTimeBarPanel_2", hud);
			Put<RoofObject>("Fence", 3);
			game.Do("wait 0.4");
			Assert.Contains("DangerTimeBarPanel_2", Hud(game));
			Put<RoofObject>("Barrier", 3);
			game.Do("wait 0.4");
			Assert.True(game.Player.IsDying());
			Assert.True(GameObject.Find("Cop").animation.IsPlaying("Catching"));
			Assert.True(game.WaitUntil(() => game.Do("show NGUI_EndScreen").Contains("TotalScore"), 6));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Chase_is_evaded_by_time_shortened_by_a_dash_and_ended_by_the_police_pickup()
	{
		using (var game = Run())
		{
			// With a base of 2, 0.3 of running alone would leave 1.7. The dash brings it down into
			// 1.5–1.7.
			game.Game.GameConstants.BaseDangerTime = 2;
			Put<RoofObject>("Crate", 3);
			game.Do("wait 0.3", "key Space");
			Assert.InRange(game.Player.DangerTime, 1.5f, 1.7f);
			// Counting down to 0 evades the chase without a catch.
			Assert.True(game.WaitUntil(() => game.Player.DangerTime <= 0, 2));
			// A crate at 20 starts a new chase when it is reached. The police pickup then sets
			// DangerTime straight to 0.
			Put<RoofObject>("Crate", 20);
			Assert.True(game.WaitUntil(() => game.Player.DangerTime > 0, 2));
			Put<RemoveDangerTimePowerup>("RemoveDanger", 3);
			game.Do("wait 0.3");
			Assert.Equal(0, game.Player.DangerTime);
			Assert.False(game.Player.IsDying());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Gangster_is_knocked_over_by_a_dash_or_pile_drive_and_deadly_otherwise()
	{
		using (var game = Run())
		{
			Gangster dashed = Put<Gangster>("Gangster", 6);
			game.Do("key Space", "wait 0.3");
			// The knocked-out gangster plays KO with his collider disabled, and the combo reads 3.
			Assert.True(dashed.animation.IsPlaying("KO") && !dashed.collider.enabled);
			Assert.Contains("ComboCounter: 3", Hud(game));
			game.Do("wait 1");
			Gangster shielded = Put<Gangster>("ShieldGangster", 8);
			// Jump, then press down while in the air for the pile drive, which knocks out the
			// shield gangster.
			game.Do("key UpArrow", "wait 0.4", "key DownArrow", "wait 0.2");
			Assert.True(shielded.animation.IsPlaying("KO") && !shielded.collider.enabled);
			// CRIMEFIGHTER has counted both knockouts so far.
			Assert.Equal(2, Achieved("CRIMEFIGHTER"));
			game.Do("wait 1");
			// At 3 with no input, the gangster wins: the run ends and he plays Victory with his
			// VictorySound.
			Gangster winner = Put<Gangster>("Gangster", 3);
			game.Do("wait 0.3");
			Assert.True(game.Player.IsDying());
			Assert.True(winner.animation.IsPlaying("Victory") && winner.audio.clip == winner.VictorySound && winner.audio.isPlaying);
			Assert.Equal("", game.Errors);
		}
		using (var game = Run())
		{
			// In a fresh run, a dash into the shield gangster is deadly.
			Put<Gangster>("ShieldGangster", 6);
			game.Do("key Space", "wait 0.3");
			Assert.True(game.Player.IsDying());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Running_off_a_roof_into_a_gap_ends_the_run()
	{
		using (var game = Run())
		{
			RaycastHit hit;
			// Probes x from 10 to 209 straight down from y 60 over 60 units, with a mask of layer
			// 8 only. A miss means the row has a gap.
			Assert.True(Enumerable.Range(10, 200).Any(x => !Physics.Raycast(new Ray(new Vector3(x, 60, 0), Vector3.down), out hit, 60, 1 << 8)));
			// With no input the runner reaches a gap within 15 and falls below y 15.
			Assert.True(game.WaitUntil(() => game.Player.IsDying(), 15));
			Assert.True(game.Player.GetPosition().y < 15);
			Assert.True(game.WaitUntil(() => game.Do("show NGUI_EndScreen").Contains("TotalScore"), 4));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void A_gate_leads_into_a_room_and_the_next_one_out()
	{
		using (var game = Run())
		{
			// Dashing through the gate at 6 takes the runner indoors, and the gate at 40 leads
			// back out.
			Put<DashableObstacle>("Gate", 6);
			Put<DashableObstacle>("Gate", 40);
			game.Do("key Space", "wait 0.3");
			Assert.True(game.Player.IsIndoors());
			// Indoors, time runs at 0.85; it returns to 1 outside, where a chase is then running.
			Assert.Equal(0.85f, Time.timeScale);
			Assert.Equal(1, Achieved("ANYBODYHOME"));
			Assert.True(game.WaitUntil(() => !game.Player.IsIndoors(), 3));
			Assert.Equal(1f, Time.timeScale);
			Assert.True(game.Player.DangerTime > 0);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void Cat_changes_its_particles_and_purrs_once_when_the_runner_is_near()
	{
		using (var game = Run())
		{
			// Lane 2 is beside the runner, so the runner passes near the cat without touching it.
			var cat = Put<DecoratingParticleTriggeredByPlayerCloseseness>("Cat", 6, 2);
			ParticleSystem start = cat.transform.Find("StartEffects").GetComponent<ParticleSystem>(), triggered = cat.transform.Find("TriggeredEffects").GetComponent<ParticleSystem>();
			// Before the runner is near, only StartEffects play. By 0.4, TriggeredEffects have
			// replaced them and m_OnRemoveSoundClip is playing.
			Assert.True(start.isPlaying && !triggered.isPlaying);
			game.Do("wait 0.4");
			Assert.True(!start.isPlaying && triggered.isPlaying);
			Assert.True(cat.audio.isPlaying && cat.audio.clip == cat.m_OnRemoveSoundClip);
			game.Do("wait 0.5");
			// CATLOVER counts 1 after the runner passes, so the trigger fired once.
			Assert.Equal(1, Achieved("CATLOVER"));
			Assert.Equal("", game.Errors);
		}
	}
}
