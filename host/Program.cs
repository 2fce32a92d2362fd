using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
			if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.Folder = Directory.CreateDirectory(args[i + 1]).FullName;
			else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.seed = int.Parse(args[i + 1]);
			else
			{
				Console.Error.WriteLine("usage: Host [--prefs DIR] [--seed N] < commands");
				return 2;
			}
		}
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
		switch (words[0])
		{
			case "wait":
				Frames((int)Math.Round(float.Parse(words[1]) / FrameTime));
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
				target.GetComponent<UISlider>().sliderValue = float.Parse(words[2]);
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

	// Prints what the screen shows under target (everywhere when null): the visible labels without their colour
	// codes, the slider values and the buttons that take a click, grouped by root object.
	static void Show(GameObject target, TextWriter output)
	{
		var lines = new List<KeyValuePair<Transform, string>>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (target != null && t != target.transform && !PathOf(t, null).StartsWith(PathOf(target.transform, null) + "/")) continue;
			UILabel label = t.GetComponent<UILabel>();
			UISlider slider = t.GetComponent<UISlider>();
			string shown = null;
			if (label != null && label.enabled && label.alpha > 0 && label.text != "")
				shown = ": " + Regex.Replace(label.text, @"\[([0-9a-fA-F]{6}|-)\]", "").Replace("\n", " ");
			else if (slider != null)
				shown = " = " + slider.sliderValue.ToString("0.00");
			else if (t.GetComponent<UIButtonComponent>() != null && t.collider != null && t.collider.enabled)
				shown = " [button]";
			if (shown != null) lines.Add(new KeyValuePair<Transform, string>(t.root, PathOf(t, t.root) + shown));
		}
		foreach (var group in lines.GroupBy(l => l.Key))
		{
			output.WriteLine(group.Key.name);
			foreach (var l in group) output.WriteLine("  " + l.Value);
		}
	}
}
