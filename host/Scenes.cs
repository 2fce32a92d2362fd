using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the part of Unity's scene and prefab files: builds the main scene, registers the seven menu scenes that
/// Game loads additively and the placeholder prefabs under their Resources paths. Art is blank: no meshes, and
/// sounds and animation clips have a length only.
/// </summary>
public static partial class GameWorld
{
	// Layers behind the LayerMask fields (the code looks up no layer names). Smashable objects are those a pile
	// drive breaks.
	const int Ground = 8, Smashable = 9, Pickups = 11, Falldown = 12, Background = 13, Ngui = 16;
	const float RoofTop = 17.5f;

	/// <summary>
	/// Registers the prefabs and menu scenes and builds the main scene; the next EngineHost.Tick starts the game.
	/// </summary>
	public static void Build()
	{
		RegisterPrefabs();
		RegisterMenus();
		BuildMainScene();
	}

	static void BuildMainScene()
	{
		GameObject game = new GameObject("Game");
		// Inspector value: a magnet pulls pickups in at MagnetPower, which must outrun the scrolling roof (15..30 u/s).
		game.AddComponent<Game>().GameConstants = new GameConstants { MagnetPower = 40 };
		CollisionHandler collisions = game.AddComponent<CollisionHandler>();
		collisions.m_GroundLayerMask = collisions.m_PiledrivableGround = 1 << Ground;
		collisions.m_GroundAndRoofObjectsLayerMask = 1 << Ground | 1 << Smashable;
		collisions.m_RoofObjects = 1 << Smashable;
		collisions.m_OnlyRoofObstacleMask = 1 << Smashable;
		collisions.m_OnlyRoofPickupsMask = 1 << Pickups;
		collisions.m_FalldownMask = 1 << Falldown;
		Node(game, "PooledRoofObjects");
		Node(game, "PooledRoofComponents");
		Node(game, "LoadingText", typeof(UILabel)).GetComponent<UILabel>().text = "Loading...";

		// The start piece holds the room; its start node lets the run begin when no tutorial follows.
		GameObject start = Node(game, "StartPiece", typeof(PremadeLevelPiece));
		Roof(Node(start, "Roof"), 40, RoofTop);
		At(Node(start, "StartNode"), 16, RoofTop, 0);
		At(Node(start, "RoomPrefab", typeof(MeshRenderer)), 8, RoofTop, 0);

		// Tutorial nodes are named after their Tutorials step; each step has something to try it on.
		GameObject tutorial = Node(game, "TutorialPiece", typeof(TutorialLevelPiece));
		Roof(Node(tutorial, "Roof"), 300, RoofTop);
		foreach (string step in "Introduction 60,Strafe 90,Jump 115,Slide 140,Dash 165,PileDrive1 235,PileDrive2 238,DoubleJump1 250,DoubleJump2 253,Kite 256,EndOfTutorial 290".Split(','))
			At(Node(tutorial, step.Split(' ')[0]), Number(step.Split(' ')[1]), RoofTop, 0);
		foreach (string obstacle in "Crate 125,Barrier 150,Fence 175".Split(','))
			for (int lane = 0; lane < 3; lane++)
			{
				GameObject copy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/RoofObjects/" + obstacle.Split(' ')[0]));
				copy.transform.parent = tutorial.transform;
				copy.transform.localPosition = new Vector3(Number(obstacle.Split(' ')[1]), RoofTop, 3 * lane - 3);
			}

		// A kill volume below every roof for falls into a gap; it does not scroll.
		Box(new GameObject("FallDown"), new Vector3(-50, 0, -10), new Vector3(300, 5, 10), Falldown, "Untagged");

		BuildPlayer();

		GameObject cop = At(new GameObject("Cop"), 6.5f, RoofTop, 0);
		cop.AddComponent<PlayerChaser>();
		Clips(cop, "", "Run 0.6 loop,Jump 0.8,Dash 0.5,Catching 1,CatchLoop 1 loop,Laughing 1.5 loop");

		GameObject touch = new GameObject("TouchInput");
		touch.AddComponent<InputHandler>();
		touch.AddComponent<TapRecognizer>().RequiredTaps = 2;
		touch.AddComponent<SwipeRecognizer>();
		touch.AddComponent<UIFingerGestureBypasser>();

		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().loop = true;
		MusicPlayer player = music.AddComponent<MusicPlayer>();
		player.MenuMusic = Sound("MenuMusic", 60);
		player.InGameMusic = Sound("InGameMusic", 90);
		player.EndScreenMusic = Sound("EndScreenMusic", 30);

		GameObject camera = At(new GameObject("Main Camera"), 3, RoofTop + 3, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<MainCameraBehaviour>();
		Node(camera, "Flasher", typeof(MeshRenderer));
		// The UI camera stands in front of the menus (at the origin), so its rays reach the button colliders.
		GameObject uiCamera = At(new GameObject("UICamera"), 0, 0, -10);
		uiCamera.layer = Ngui;
		uiCamera.AddComponent<Camera>().orthographic = true;
		uiCamera.AddComponent<UICamera>();
		new GameObject("FK_External_iOS_Core").AddComponent<FK_External_iOS_Core>();
	}

	static void BuildPlayer()
	{
		GameObject go = At(new GameObject("Player"), 9, RoofTop, 0);
		Player player = go.AddComponent<Player>();
		player.m_PlatformLayerMask = 1 << Ground;
		// Every sound field gets its own clip: the audio sources below are told apart by clip.
		foreach (FieldInfo field in typeof(Player).GetFields())
			if (field.FieldType == typeof(AudioClip)) field.SetValue(player, Sound(field.Name.Substring(2), field.Name.Contains("Scream") ? 1.5f : 0.5f));
		player.m_RunSound.length = player.m_SirensSound.length = 1;
		go.AddComponent<AudioSource>().clip = player.m_RunSound;
		go.AddComponent<AudioSource>().clip = player.m_SirensSound;
		go.AddComponent<AudioSource>();
		foreach (AudioSource source in go.GetComponents<AudioSource>()) source.loop = source.clip != null;

		Clips(Node(go, "CameraShaker"), "Cam_InGame=", "GroundDash 0.5,Crash 1");
		foreach (string cam in "GameCam DeathCam KiteCam SlideCam RoomCam WindowCam PoliceCaughtCam PoliceLaughCam IndoorCam".Split(' '))
			At(Node(go, "CameraShaker/CameraLocator/" + cam), -6, 3, 0);
		foreach (string fx in "OnCrashEffects OnDashEffects OnLandEffects OnRunEffects OnDashAvailableEffects OnMagnetActiveEffects".Split(' '))
			Node(go, "_FX/" + fx, typeof(ParticleSystem)).GetComponent<ParticleSystem>().loop = fx.Contains("Run") || fx.Contains("Active");
		Node(go, "_FX/OnPileDriveLandEffects/Dust", typeof(ParticleSystem));
		Node(go, "_FX/OnPileDriveLandEffects/Debris", typeof(ParticleSystem)).GetComponent<ParticleSystem>().startSize = 2;

		// Feet and face spheres of CollisionHandler; the feet sphere is centred on the feet.
		Node(go, "LandCollider", typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 0.35f;
		At(Node(go, "PickupAndKillCollider", typeof(SphereCollider)), 0, 1.2f, 0);
		At(Node(go, "ShadowController", typeof(ShadowController), typeof(MeshRenderer)), 0, 0.05f, 0);
		foreach (PlayerAvataretards type in Enum.GetValues(typeof(PlayerAvataretards)))
		{
			PlayerAvatar avatar = Node(go, "Avatar" + type).AddComponent<PlayerAvatar>();
			avatar.AvatarType = type;
			avatar.ResourcePath = "Character/CH_" + type;
			avatar.KiteOffset = new Vector3(0, 2, 0);
		}
	}

	// The object at a slash path under parent, each missing part made on the way (parent null: a new root).
	static GameObject Node(GameObject parent, string path, params Type[] components)
	{
		GameObject go = parent;
		foreach (string name in path.Split('/'))
		{
			Transform found = go == null ? null : go.transform.Find(name);
			go = found != null ? found.gameObject : Child(go, name);
		}
		foreach (Type component in components) go.AddComponent(component);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.layer = parent.layer;
		}
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A box collider covering min..max in the object's own space.
	static BoxCollider Box(GameObject go, Vector3 min, Vector3 max, int layer, string tag)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = (min + max) * 0.5f;
		box.size = max - min;
		go.layer = layer;
		go.tag = tag;
		return box;
	}

	// A roof: x 0..length, its top at y top, 10 deep, over all three lanes.
	static BoxCollider Roof(GameObject go, float length, float top)
	{
		return Box(go, new Vector3(0, top - 10, -4.5f), new Vector3(length, top, 4.5f), Ground, "Platform");
	}

	static AudioClip Sound(string name, float length)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	// An Animation with the clips of "name seconds[ loop],...", each name prefixed.
	static void Clips(GameObject go, string prefix, string table)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string entry in table.Split(','))
		{
			string[] f = entry.Split(' ');
			AnimationClip clip = new AnimationClip();
			clip.name = prefix + f[0];
			clip.length = Number(f[1]);
			clip.wrapMode = f.Length > 2 ? WrapMode.Loop : WrapMode.Once;
			animation.AddClip(clip, clip.name);
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
