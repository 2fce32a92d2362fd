using System;
using UnityEngine;

/// <summary>
/// Placeholder prefabs under the Resources paths the code loads: roof bricks, building fronts, side buildings, roof
/// and gap patterns for every Difficulty, the roof objects and pickups they hold, the avatars and the kite.
/// </summary>
public static partial class GameWorld
{
	const float RoofLength = 40;

	// Roof patterns, all RoofLength long, one a line: "name difficulty: item; item; ...". An item is "what x lane"
	// with lane 0..2: a roof object by prefab name (inside the ObjectGroup "Invert" or "Random" when written
	// "Invert/Crate"), or "$Type+Type" for an ObjectSpawner drawing among those PickupTypes; "what*n" makes n of
	// them 2 apart; pickups and spawners stand 1 above the roof. Bonus patterns hold their pickups directly, as a swap
	// to them runs no spawner.
	const string RoofPatterns = @"
EasyA Easy: $Rupex*5 6 1; Fence 18 1; $Rupex*4 24 0; $Magnet+EnergyDrink+Rupex 34 2
EasyB Easy: Fence 12 0; Fence 12 2; $Rupex*6 8 1; Cat 26 2; $Rupex*4 28 1; Wall 34 0
NormalA Normal: Fence 12 1; $Rupex*4 18 1; Gangster 26 0; Invert/Crate 30 0; Invert/Crate 30 1; $FuckDaPolice+LotteryTicket 36 2
NormalB Normal: WaterTank 10 1; $Rupex*3 8 2; Barrier 22 0; Barrier 22 1; Random/Fence 30 0; $EnergyDrink+Rupex 34 1
HardA Hard: Gate 6 1; $PaperMoney*4 12 1; Crate 20 0; Crate 20 2; Gate 32 1; $Rupex*2 36 1
HardB Hard: ShieldGangster 10 1; Gangster 16 0; Random/Fence 22 2; Barrier 28 1; WaterTank 34 0; $PaperMoney+Magnet 38 2
BonusA Bonus: SmallRupees*15 5 1; PaperMoney*5 10 0; PaperMoney*5 10 2
BonusB Bonus: PaperMoney*15 5 1; SmallRupees*8 10 0; SmallRupees*8 10 2";

	// Gap patterns per difficulty: "length heightChange randomHeightAfter(y/n)".
	const string GapPatterns = @"
Easy: 0 0 n, 0 -1 n, 6 0 y
Normal: 0 0 n, 8 1 n, 8 0 y
Hard: 0 1 n, 10 0 y, 12 -1 n
Bonus: 0 0 n, 6 0 y, 6 -1 n";

	static void RegisterPrefabs()
	{
		for (int i = 0; i < 2; i++)
		{
			GameObject brick = Prefab("Prefabs/RoofBricks/Brick" + i, typeof(LevelBrick));
			Roof(brick, RoofLength, 0);
			At(Node(brick, "RoofStop", typeof(MeshRenderer)), RoofLength, 0, 0);
		}
		foreach (HeightTypes height in Enum.GetValues(typeof(HeightTypes)))
			for (int length = 6; length <= 8; length += 2)
			{
				GameObject front = Prefab("Prefabs/BuildingFronts/" + height + length, typeof(BuildingFront));
				front.GetComponent<BuildingFront>().HeightType = height;
				float top = RoofTop + 3 * (int)height;
				At(Node(front, "StartNode"), length, top, 0);
				Roof(Node(front, "Col"), length, top);
			}
		for (int i = 0; i < 6; i++)
		{
			GameObject side = Prefab("Prefabs/SideObjects/Side" + i, typeof(SideBuildings));
			Box(Node(side, "Building", typeof(MeshRenderer)), new Vector3(0, 0, 12), new Vector3(40 + 10 * (i % 3), 25 + 5 * (i % 2), 24), Background, "Untagged");
		}

		RegisterRoofObjects();
		foreach (string line in RoofPatterns.Trim().Split('\n'))
		{
			string[] head = line.Split(':')[0].Split(' ');
			RoofObjectPattern pattern = Prefab("Prefabs/RoofPatterns/" + head[0], typeof(RoofObjectPattern)).GetComponent<RoofObjectPattern>();
			pattern.Difficulty = (Difficulty)Enum.Parse(typeof(Difficulty), head[1]);
			pattern.Length = RoofLength;
			pattern.HowManyToPool = 5;
			foreach (string item in line.Split(':')[1].Split(';'))
				PatternItem(pattern.gameObject, item.Trim().Split(' '));
		}
		foreach (string line in GapPatterns.Trim().Split('\n'))
		{
			string[] gaps = line.Split(':')[1].Split(',');
			for (int i = 0; i < gaps.Length; i++)
			{
				string[] f = gaps[i].Trim().Split(' ');
				GapObjectPattern gap = Prefab("Prefabs/GapPatterns/" + line.Split(':')[0] + i, typeof(GapObjectPattern)).GetComponent<GapObjectPattern>();
				gap.Difficulty = (Difficulty)Enum.Parse(typeof(Difficulty), line.Split(':')[0]);
				gap.Length = Number(f[0]);
				gap.HeightChange = int.Parse(f[1]);
				gap.AllowRandomHeightAfter = f[2] == "y";
				gap.HowManyToPool = 4;
			}
		}

		// Avatars: every clip Player plays, named CH_<avatar>=<clip>.
		foreach (PlayerAvataretards avatar in Enum.GetValues(typeof(PlayerAvataretards)))
			Clips(Prefab("Character/CH_" + avatar), "CH_" + avatar + "=", "RoomIntroLoop 2 loop,RoomIntro 1.5,Run 0.6 loop,JumpStill 0.8," +
				"KiteUp 0.5,KiteFloat 1 loop,KiteDown 0.5,Sliding 1.25,ThreePointLanding 0.5,KiteDash 0.5,GroundDash 0.5,DashUp 0.5," +
				"Tumbling 0.8,StrafeLeft 0.3,StrafeRight 0.3,Crash 1.5,FloatFall 1.5,Caught 1,CatchLoop 1 loop");
		Prefab("Character/Kite", typeof(MeshRenderer));
	}

	static void RegisterRoofObjects()
	{
		GameObject splinters = Particle("Splinters"), water = Particle("WaterExplode"), sparkle = Particle("Sparkle");
		// Every obstacle the runner can survive is a DashableObstacle: a hit breaks it (DashTrough turns its collider
		// off), so it counts once. Nothing turns off a collider tagged "Obstacle": it is hit on every frame of contact.
		RoofObject<DashableObstacle>("Crate", new Vector3(-0.75f, 0, -1), new Vector3(0.75f, 1, 1), Smashable, "DashableObstacle");
		RoofObject<DashableObstacle>("Barrier", new Vector3(-0.5f, 1, -1.4f), new Vector3(0.5f, 3, 1.4f), Smashable, "DashableObstacle");
		DashableObstacle fence = RoofObject<DashableObstacle>("Fence", new Vector3(-0.25f, 0, -1.4f), new Vector3(0.25f, 2.5f, 1.4f), Smashable, "DashableObstacle");
		fence.m_OnRemoveParticle = splinters;
		// The water tank can be stood on until it bursts; its broken mesh then fades and sinks.
		DashableObstacle tank = RoofObject<DashableObstacle>("WaterTank", new Vector3(-1, 0, -1.4f), new Vector3(1, 2, 1.4f), Smashable, "DashableObstacle");
		tank.m_OnRemoveParticle = water;
		tank.IsFadedOut = true;
		Node(tank.gameObject, "DestroyedMeshRenderer", typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
		Box(Node(tank.gameObject, "SpecialGroundBox"), new Vector3(-1, 1.9f, -1.4f), new Vector3(1, 2, 1.4f), Ground, "Untagged");
		// A gate across all lanes, in a wall too high to jump over: dashing through it enters a room, the next one
		// leaves it.
		DashableObstacle gate = RoofObject<DashableObstacle>("Gate", new Vector3(-0.25f, 0, -4.5f), new Vector3(0.25f, 20, 4.5f), Smashable, "DashableObstacle");
		gate.GateToRoom = gate.OnlyDashable = true;
		gate.BelongingToTrack = false;
		// A block filling one lane, a roof step high: running into it is a crash, strafing into it knocks the runner back.
		RoofObject<Obstacle>("Wall", new Vector3(-4, 0, -1.4f), new Vector3(4, 3, 1.4f), Ground, "Platform");
		foreach (string name in new[] { "Gangster", "ShieldGangster" })
		{
			Gangster gangster = RoofObject<Gangster>(name, new Vector3(-0.4f, 0, -0.6f), new Vector3(0.4f, 2, 0.6f), Smashable, "Gangstah");
			gangster.HasShield = name.StartsWith("Shield");
			gangster.VictorySound = Sound("Victory", 1);
			Clips(gangster.gameObject, "", "Idle 1 loop,KO 1,Victory 1.5");
		}
		// The cat (no collider) purrs and changes its looping particles when the runner comes close.
		DecoratingParticleTriggeredByPlayerCloseseness cat = RoofObject<DecoratingParticleTriggeredByPlayerCloseseness>("Cat", Vector3.zero, Vector3.zero, Background, "Untagged");
		cat.ClosesenessRequired = 2;
		cat.StopStartParticles = true;
		Node(cat.gameObject, "StartEffects", typeof(ParticleSystem)).GetComponent<ParticleSystem>().loop = true;
		Node(cat.gameObject, "TriggeredEffects", typeof(ParticleSystem));

		// Pickups at GameConstants' paths, collider and spinning part on the root (Pickup.Restart puts "ToRotate" there,
		// a magnet pulls the root to 1 above the runner's feet); patterns place them at that height.
		GameConstants paths = new GameConstants();
		string[] pickupPaths = { paths.MagnetPrefabPath, paths.BonusModePrefabPath, paths.EnergyDrinkPrefabPath, paths.FuckDaPolicePrefab, paths.RupexPrefabPath, paths.PaperMoneyPrefabPath };
		Type[] pickupTypes = { typeof(Magnet), typeof(BonusPowerup), typeof(EnergyDrink), typeof(RemoveDangerTimePowerup), typeof(Rupex), typeof(Rupex) };
		for (int i = 0; i < pickupPaths.Length; i++)
		{
			GameObject go = Prefab(pickupPaths[i], pickupTypes[i], typeof(AudioSource));
			go.AddComponent<SphereCollider>();
			go.layer = Pickups;
			go.tag = "Pickup";
			Node(go, "ToRotate", typeof(MeshRenderer));
			Pickup pickup = go.GetComponent<Pickup>();
			pickup.NumToPool = 60;
			pickup.m_OnRemoveParticle = sparkle;
			pickup.m_OnRemoveSoundClip = Sound("Pickup", 0.3f);
			Rupex rupex = pickup as Rupex;
			if (rupex != null)
			{
				rupex.AttractedByMagnet = rupex.PitchSound = true;
				rupex.Value = i == 4 ? 1 : 10;
			}
		}
	}

	static T RoofObject<T>(string name, Vector3 min, Vector3 max, int layer, string tag) where T : RoofObject
	{
		GameObject go = Prefab("Prefabs/RoofObjects/" + name, typeof(MeshRenderer), typeof(AudioSource));
		if (min != max) Box(go, min, max, layer, tag);
		T roofObject = go.AddComponent<T>();
		roofObject.NumToPool = 15;
		roofObject.m_OnRemoveSoundClip = Sound(name + "Sound", 0.4f);
		return roofObject;
	}

	// One item of a roof pattern, see RoofPatterns.
	static void PatternItem(GameObject pattern, string[] f)
	{
		string[] what = f[0].Split('*');
		for (int i = 0; i < (what.Length > 1 ? int.Parse(what[1]) : 1); i++)
		{
			Vector3 at = new Vector3(Number(f[1]) + 2 * i, 1, 3 * int.Parse(f[2]) - 3);
			if (what[0].StartsWith("$"))
			{
				ObjectSpawner spawner = At(Child(pattern, "Spawner"), at.x, at.y, at.z).AddComponent<ObjectSpawner>();
				foreach (string type in what[0].Substring(1).Split('+'))
					spawner.SpawnChances.Add(new SpawnData { ChanceOfSpawn = 1, Type = (PickupTypes)Enum.Parse(typeof(PickupTypes), type) });
				continue;
			}
			GameObject parent = pattern;
			string name = what[0];
			if (name.Contains("/"))
			{
				parent = Node(pattern, name.Split('/')[0]);
				name = name.Split('/')[1];
				if (parent.GetComponent<ObjectGroup>() == null)
				{
					ObjectGroup group = parent.AddComponent<ObjectGroup>();
					group.SpawnAction = parent.name == "Invert" ? ObjectGroupSpawnAction.InvertObjectsTracks : ObjectGroupSpawnAction.RandomizeObjectsTracks;
					group.ChanceOfSpawnInPercent = 75;
				}
			}
			// Stands in for the prefab at resourcesPath; pooled copies take its place (the pool key is its name).
			if (((GameObject)Resources.Load("Prefabs/RoofObjects/" + name)).GetComponent<Pickup>() == null) at.y = 0;
			At(Child(parent, name), at.x, at.y, at.z).AddComponent<NestedPrefabMonoBehaviour>().resourcesPath = "Prefabs/RoofObjects/" + name;
		}
	}

	static GameObject Particle(string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.AddComponent<ParticleSystem>().duration = 0.5f;
		return go;
	}

	static GameObject Prefab(string path, params Type[] components)
	{
		GameObject go = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
		foreach (Type component in components) go.AddComponent(component);
		EngineHost.RegisterPrefab(path, go);
		return go;
	}
}
