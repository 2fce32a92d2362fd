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
		return "d=" + p.GetDistanceTravelled().ToString("0") + " z=" + p.GetPosition().z.ToString("0.0") + " y=" + p.GetPosition().y.ToString("0.0") + " $=" + p.GetMoneyCollected() + " combo=" + F(p, "m_Combo") + " en=" + F(p, "m_Energy") + " mag=" + ((float)F(p, "m_MagnetTime")).ToString("0") + " bonus=" + ((float)F(game.Game, "m_BonusTime")).ToString("0") + " danger=" + p.DangerTime.ToString("0") + " lethal=" + F(p, "m_LethalDangerMode") + " indoor=" + p.IsIndoors() + " dying=" + p.IsDying() + " pitch=" + game.Game.GetPickupPitch().ToString("0.00");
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
			log += F(game.Player, "m_WhenToRestartDelegate") + "\n" + game.Errors;
		}
		File.WriteAllText("/tmp/g3-probe.txt", log);
	}
}
