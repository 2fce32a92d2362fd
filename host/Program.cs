using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Console start: builds the game world, then reads commands from standard input, one a line, until quit or the
/// end of input. Options: --prefs DIR (PlayerPrefs folder), --seed N (Random.seed).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.Folder = args[i + 1];
			else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.seed = int.Parse(args[i + 1]);
			else
			{
				Console.Error.WriteLine("usage: Host [--prefs DIR] [--seed N] < commands");
				return 2;
			}
		}
		PlayerPrefs.Folder = Directory.CreateDirectory(PlayerPrefs.Folder).FullName;
		GameWorld.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Commands.Run(line, Console.Out)) return 0;
		}
		Commands.Run("quit", Console.Out);
		return 0;
	}
}

/// <summary>
/// The player's side of the game: each command line runs frames at a fixed step, presses a key, touches the screen
/// or prints what the screen shows.
/// </summary>
public static class Commands
{
	public const float FrameTime = 1f / 30f;

	static readonly Vector2 ScreenCentre = new Vector2(Screen.width / 2, Screen.height / 2);

	/// <summary>
	/// Runs one command: wait SECONDS, key KEYNAME, tap, swipe up|down|left|right, click OBJECTNAME,
	/// slide OBJECTNAME VALUE, show [OBJECTNAME], quit. An object name may be a path tail ("KeysShopEntry/BuyButton").
	/// Every input is followed by one frame. Returns false after quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		GameObject target = null;
		if (words[0] == "click" || words[0] == "slide" || words[0] == "show" && words.Length > 1)
		{
			target = words.Length > 1 ? Find(words[1]) : null;
			if (target == null)
			{
				output.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
				return true;
			}
		}
		try
		{
			switch (words[0])
			{
				case "wait":
					Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime));
					break;
				case "key":
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Frames(1);
					break;
				case "tap":
					FingerGestures.FeedTap(ScreenCentre);
					Frames(1);
					break;
				case "swipe":
					FingerGestures.FeedSwipe((FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), words[1], true), ScreenCentre);
					Frames(1);
					break;
				case "click":
					if (target.collider == null || !target.collider.enabled) output.WriteLine(words[1] + " cannot be clicked now");
					UICamera.Click(target);
					Frames(1);
					break;
				case "slide":
					target.GetComponent<UISlider>().sliderValue = float.Parse(words[2], CultureInfo.InvariantCulture);
					Frames(1);
					break;
				case "show":
					Show(target, output);
					break;
				case "quit":
					EngineHost.Quit();
					PlayerPrefs.Save();
					return false;
				default:
					output.WriteLine("unknown command " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
		{
			// A mistyped command (the game's own exceptions never get here: the engine logs them).
			output.WriteLine("cannot run \"" + line.Trim() + "\": " + e.Message);
		}
		// The game itself may have quit (the main menu's quit dialog).
		return !EngineHost.s_QuitRequested;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !EngineHost.s_QuitRequested; i++) EngineHost.Tick(FrameTime);
	}

	// The first active object whose path ends with name.
	static GameObject Find(string name)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (("/" + PathOf(t, null)).EndsWith("/" + name)) return t.gameObject;
		}
		return null;
	}

	static string PathOf(Transform t, Transform top)
	{
		return t.parent == null || t.parent == top ? t.name : PathOf(t.parent, top) + "/" + t.name;
	}

	// Prints what the screen shows under target (everywhere when null), in hierarchy order under the name of each
	// root: the visible labels without their colour codes, the slider values and the buttons that take a click.
	static void Show(GameObject target, TextWriter output)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (target == null ? t.parent != null : t != target.transform) continue;
			var lines = new List<string>();
			Describe(t, lines);
			if (lines.Count == 0) continue;
			output.WriteLine(t.root.name);
			foreach (string line in lines) output.WriteLine("  " + line);
		}
	}

	static void Describe(Transform t, List<string> lines)
	{
		if (!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		string path = PathOf(t, t.root);
		if (label != null && label.enabled && label.alpha > 0 && label.text != "")
			lines.Add(path + ": " + Regex.Replace(label.text, @"\[([0-9a-fA-F]{6}|-)\]", "").Replace("\n", " "));
		if (t.GetComponent<UISlider>() != null)
			lines.Add(path + " = " + t.GetComponent<UISlider>().sliderValue.ToString("0.00"));
		if (t.GetComponent<UIButtonComponent>() != null && t.collider != null && t.collider.enabled)
			lines.Add(path + " [button]");
		foreach (Transform child in t) Describe(child, lines);
	}
}
