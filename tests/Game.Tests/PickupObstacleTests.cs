using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PickupObstacleTests
{
	static object F(object x, string n) { return x.GetType().GetField(n, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(x); }

	static string State(TestGame game)
	{
		var p = game.Player;
		return "d=" + p.GetDistanceTravelled().ToString("0") + " z=" + p.GetPosition().z.ToString("0.0") + " y=" + p.GetPosition().y.ToString("0.0") + " $=" + p.GetMoneyCollected() + " combo=" + F(p, "m_Combo") + " en=" + F(p, "m_Energy") + " mag=" + ((float)F(p, "m_MagnetTime")).ToString("0") + " bonus=" + ((float)F(game.Game, "m_BonusTime")).ToString("0") + " danger=" + p.DangerTime.ToString("0") + " lethal=" + F(p, "m_LethalDangerMode") + " indoor=" + p.IsIndoors() + " dying=" + p.IsDying() + " pitch=" + game.Game.GetPickupPitch().ToString("0.00") + " pat=" + string.Join(",", ((System.Collections.Generic.Queue<LevelPiece>)F(game.Game, "m_ActiveLevelPieces")).Select(l => l is ConstructedLevelPiece ? ((ConstructedLevelPiece)l).RoofPattern.name.Replace("(Clone)", "") : l.name)) + " gates=" + string.Join("/", UnityEngine.Object.FindObjectsOfType(typeof(DashableObstacle)).Cast<DashableObstacle>().Where(d => d.GateToRoom && d.gameObject.activeInHierarchy && d.transform.position.x > -5 && d.transform.position.x < 60).Select(d => d.transform.position.x.ToString("0.0") + (d.collider.enabled ? "+" : "-"))) + " gang=" + string.Join("/", UnityEngine.Object.FindObjectsOfType(typeof(Gangster)).Cast<Gangster>().Where(d => d.gameObject.activeInHierarchy && d.transform.position.x > -5 && d.transform.position.x < 30).Select(d => d.transform.position.x.ToString("0.0") + (d.collider.enabled ? "+" : "-") + (d.animation.IsPlaying("KO") ? "KO" : "") + (d.animation.IsPlaying("Victory") ? "V" : "") + (d.audio.isPlaying ? "A" + d.audio.clip.name : ""))) + " pd=" + game.Player.PileDrived() + " cat=" + string.Join("/", UnityEngine.Object.FindObjectsOfType(typeof(DecoratingParticleTriggeredByPlayerCloseseness)).Cast<DecoratingParticleTriggeredByPlayerCloseseness>().Where(c => c.gameObject.activeInHierarchy && c.transform.position.x < 30).Select(c => c.transform.position.x.ToString("0") + (c.transform.Find("StartEffects").GetComponent<ParticleSystem>().isPlaying ? "S" : "") + (c.transform.Find("TriggeredEffects").GetComponent<ParticleSystem>().isPlaying ? "T" : "") + (c.audio.isPlaying ? "A" : "")));
	}

	static string Dump()
	{
		var s = "";
		foreach (RoofObject r in UnityEngine.Object.FindObjectsOfType(typeof(RoofObject)).Cast<RoofObject>().Where(r => r.gameObject.activeInHierarchy && r.transform.position.x > 8).OrderBy(r => r.transform.position.x))
			s += r.name.Replace("(Clone)", "") + "@" + r.transform.position.x.ToString("0") + "," + r.transform.position.y.ToString("0.0") + "," + r.transform.position.z + " ";
		return s;
	}

	[Fact]
	public void Scratch_probe()
	{
		string log = "";
		if (Directory.Exists("/tmp/g3-p2")) Directory.Delete("/tmp/g3-p2", true);
		Directory.CreateDirectory("/tmp/g3-p2");
		File.Copy("/tmp/g3-done/playerprefs.txt", "/tmp/g3-p2/playerprefs.txt");
		using (var game = new TestGame(true, "/tmp/g3-p2"))
		{
			EngineHost.Reset();
			typeof(TestGame).GetMethod("ResetStatics", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			PlayerPrefs.Folder = "/tmp/g3-p2";
			UnityEngine.Random.seed = int.Parse(Environment.GetEnvironmentVariable("G3SEED") ?? "1");
			GameWorld.Build();
			game.Do("wait 2");
			float t = 0; string last = "";
			foreach (string cmd in File.ReadAllLines("/tmp/g3-script.txt"))
			{
				if (cmd.StartsWith("wait"))
				{
					int n = (int)Math.Round(float.Parse(cmd.Split(' ')[1]) * 30);
					for (int i = 0; i < n; i++)
					{
						game.Do("wait 0.0333333");
						t += 1 / 30f;
						string s = State(game);
						if (s != last) log += t.ToString("0.00") + " " + s + "\n";
						last = s;
					}
				}
				else if (cmd == "dump") log += Dump() + "\n";
				else if (cmd == "ground") { string g = ""; for (int x = 9; x < 200; x += 2) { RaycastHit h; g += x + ":" + (Physics.Raycast(new Ray(new Vector3(x, 60, 0), Vector3.down), out h, 100, 1 << 8) ? h.point.y.ToString("0.#") : "-") + " "; } log += g + "\n"; }
				else if (cmd == "pick") { foreach (Pickup k in UnityEngine.Object.FindObjectsOfType(typeof(Pickup)).Cast<Pickup>().Where(k => k.gameObject.activeInHierarchy && Math.Abs(k.transform.position.x - 9) < 8)) log += "  pk " + k.name + " " + k.transform.position + " mag=" + (F(k, "magnet") != null) + " attr=" + k.AttractedByMagnet + " col=" + k.collider.enabled + " " + ((SphereCollider)k.collider).radius + "\n"; }
				else { log += cmd + ": " + game.Do(cmd).Replace("\n", " | ") + "\n"; t += 1 / 30f; }
			}
			log += F(game.Player, "m_WhenToRestartDelegate") + "\n" + game.Errors + "\nREC: " + string.Join(" ", Services.GameServices.Records.Select(kv => kv.Key + "=" + kv.Value)) + "\nLOG:\n" + game.Log;
		}
		File.WriteAllText("/tmp/g3-probe.txt", log);
	}

	static bool Blocked(int lane, float from, float to, float y)
	{
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
		{
			if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
			bool solid = (c.GetComponent<RemoveDangerTimePowerup>() != null && Game.Instance.Player.DangerTime > 0) || c.tag == "DashableObstacle" || c.tag == "Gangstah" || c.tag == "Obstacle" || (c.tag == "Platform" && c.bounds.max.y > y + 0.3f && c.bounds.size.x < 20);
			if (!solid) continue;
			Bounds b = c.bounds; float z = 3 * lane - 3;
			if (b.max.z < z - 0.6f || b.min.z > z + 0.6f) continue;
			if (b.max.x < from || b.min.x > to) continue;
			if (b.max.y < y + 0.2f || b.min.y > y + 2.2f) continue;
			return true;
		}
		return false;
	}

	static float GroundAt(float x, float z)
	{
		RaycastHit h;
		return Physics.Raycast(new Ray(new Vector3(x, 60, z), Vector3.down), out h, 100, 1 << 8) ? h.point.y : -100;
	}

	[Fact]
	public void Scratch_bot()
	{
		string cmds = "", log = "";
		if (Directory.Exists("/tmp/g3-p2")) Directory.Delete("/tmp/g3-p2", true);
		Directory.CreateDirectory("/tmp/g3-p2");
		File.Copy("/tmp/g3-done/playerprefs.txt", "/tmp/g3-p2/playerprefs.txt");
		using (var game = new TestGame(true, "/tmp/g3-p2"))
		{
			EngineHost.Reset();
			typeof(TestGame).GetMethod("ResetStatics", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			PlayerPrefs.Folder = "/tmp/g3-p2";
			UnityEngine.Random.seed = int.Parse(Environment.GetEnvironmentVariable("G3SEED") ?? "1");
			GameWorld.Build();
			game.Do("wait 2");
			string[] pre = (Environment.GetEnvironmentVariable("G3PRE") ?? "click RunButton").Split(';');
			foreach (string c in pre) { game.Do(c); cmds += c + "\n"; }
			int idle = 0, jumpAgain = -1; float hitAt = float.Parse(Environment.GetEnvironmentVariable("G3HIT") ?? "-1");
			float secs = float.Parse(Environment.GetEnvironmentVariable("G3SECS") ?? "40");
			for (int f = 0; f < secs * 30 && !game.Player.IsDying(); f++)
			{
				var p = game.Player; string act = null;
				int lane = (int)Math.Round((p.GetPosition().z + 3) / 3); float y = p.GetPosition().y;
				bool chaseWanted = hitAt >= 0 && f / 30f >= hitAt && p.DangerTime <= 0;
				if (p.DangerTime > 0) hitAt = -1;
				if (p.GetDistanceTravelled() > 0.5f && !chaseWanted)
				{
					if (jumpAgain == 0) act = "key UpArrow";
					else if (!p.IsGrounded() && (float)F(p, "m_YVel") < 0 && (int)F(p, "m_numJumpsSinceGroundedLast") < 3 && !(bool)F(p, "m_IsUsingKite") && GroundAt(12, 3 * lane - 3) < y - 4) act = "key UpArrow";
					else if (p.IsGrounded() && (GroundAt(11.5f, 3 * lane - 3) < y - 0.5f || GroundAt(11.5f, 3 * lane - 3) > y + 0.5f)) { act = "key UpArrow"; jumpAgain = 9; }
					else if (UnityEngine.Object.FindObjectsOfType(typeof(DashableObstacle)).Cast<DashableObstacle>().Any(d => d.GateToRoom && d.collider.enabled && d.gameObject.activeInHierarchy && d.transform.position.x > 10 && d.transform.position.x < 13 && Math.Abs(d.transform.position.y - y) < 1)) act = "key Space";
					else if (Blocked(lane, 9, 15, y))
					{
						if (lane < 2 && !Blocked(lane + 1, 6, 22, y)) act = "key LeftArrow";
						else if (lane > 0 && !Blocked(lane - 1, 6, 22, y)) act = "key RightArrow";
						else if (p.IsGrounded() && Blocked(lane, 9, 11, y)) { act = "key UpArrow"; jumpAgain = 9; }
					}
				}
				if (jumpAgain >= 0) jumpAgain--;
				if (act != null)
				{
					if (idle > 0) cmds += "wait " + (idle / 30f).ToString("0.###") + "\n";
					idle = 0; cmds += act + "\n"; game.Do(act);
					log += (f / 30f).ToString("0.00") + " " + act + " " + State(game) + "\n";
				}
				else { game.Do("wait 0.0333333"); idle++; }
				if (f % 30 == 0) log += (f / 30f).ToString("0.00") + " " + State(game) + "\n";
			}
			if (idle > 0) cmds += "wait " + (idle / 30f).ToString("0.###") + "\n";
			log += F(game.Player, "m_WhenToRestartDelegate") + "\n" + game.Errors + "\nREC: " + string.Join(" ", Services.GameServices.Records.Select(kv => kv.Key + "=" + kv.Value));
		}
		File.WriteAllText("/tmp/g3-bot.txt", cmds);
		File.WriteAllText("/tmp/g3-botlog.txt", log);
	}

	static GameObject Put(string prefab, float ahead, int lane)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/RoofObjects/" + prefab));
		var piece = ((System.Collections.Generic.Queue<LevelPiece>)F(Game.Instance, "m_ActiveLevelPieces")).First();
		go.transform.parent = piece.transform;
		go.transform.position = new Vector3(Game.Instance.Player.GetPosition().x + ahead, Game.Instance.Player.GetPosition().y, 3 * lane - 3);
		go.GetComponent<RoofObject>().Restart();
		return go;
	}

	[Fact]
	public void Scratch_put()
	{
		string log = "";
		using (var game = new TestGame())
		{
			game.Do("click RunButton", "wait 2");
			var g1 = Put("Gate", 6, 1); var g2 = Put("Gate", 32, 1);
			for (int f = 0; f < 90; f++)
			{
				if (f == 3) game.Do("key Space"); else game.Do("wait 0.0333333");
				log += f + " " + State(game) + " g1=" + g1.transform.position.x.ToString("0.0") + "/" + g1.collider.enabled + " g2=" + g2.transform.position.x.ToString("0.0") + "/" + g2.collider.enabled + " dash=" + F(game.Player, "m_DashTime") + " sp=" + game.Player.GetSpeed() + "\n";
			}
			log += game.Errors;
		}
		File.WriteAllText("/tmp/g3-put.txt", log);
	}
}
