using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does (GameWorld.Build, frames, host commands) in its own prefs folder, with the
/// game's static state fresh, and collects what it logs. One game at a time.
/// </summary>
public sealed class TestGame : IDisposable
{
	public readonly string Prefs;
	readonly StringWriter m_Out = new StringWriter(), m_Err = new StringWriter();
	readonly TextWriter m_OldOut = Console.Out, m_OldErr = Console.Error;

	public TestGame(bool skipTutorial = true, string prefs = null)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Prefs = prefs ?? Directory.CreateTempSubdirectory("runner").FullName;
		Console.SetOut(m_Out);
		Console.SetError(m_Err);
		EngineHost.Reset();
		ResetStatics();
		PlayerPrefs.Folder = Prefs;
		UnityEngine.Random.seed = 1;
		GameWorld.Build();
		((Game)UnityEngine.Object.FindObjectOfType(typeof(Game))).GameConstants.SkipTutorialEvenIfNotFinished = skipTutorial;
		Do("wait 1");
	}

	// Static fields of the game and the non-engine stand-ins, as they were before any game ran (collections copied).
	static Dictionary<FieldInfo, object> s_Initial;

	static void ResetStatics()
	{
		if (s_Initial == null)
		{
			s_Initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Game).Assembly.GetTypes().Concat(typeof(Services.Billing).Assembly.GetTypes()))
			{
				if (t.Namespace == "UnityEngine" || t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = Copy(f.GetValue(null));
			}
		}
		foreach (var field in s_Initial) field.Key.SetValue(null, Copy(field.Value));
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		return value is ICollection ? Activator.CreateInstance(value.GetType(), value) : value;
	}

	public Game Game { get { return Game.Instance; } }
	public Player Player { get { return Game.Instance.Player; } }
	public string Log { get { return m_Out.ToString(); } }
	public string Errors { get { return m_Err.ToString(); } }

	/// <summary>Runs host commands; returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		var output = new StringWriter();
		foreach (string c in commands) Commands.Run(c, output);
		return output.ToString();
	}

	/// <summary>Runs frames until the condition holds or the seconds are up; returns whether it held.</summary>
	public bool WaitUntil(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0; t < seconds; t += Commands.FrameTime)
		{
			if (condition()) return true;
			Do("wait " + Commands.FrameTime);
		}
		return condition();
	}

	/// <summary>Quits and starts a new game on the same prefs folder, as a player restarting the app.</summary>
	public TestGame Restart()
	{
		Do("quit");
		Dispose();
		return new TestGame(true, Prefs);
	}

	public void Dispose()
	{
		Console.SetOut(m_OldOut);
		Console.SetError(m_OldErr);
		EngineHost.Reset();
	}
}
