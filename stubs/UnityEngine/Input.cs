// Stand-in for UnityEngine's Input: keys pressed through EngineHost.PressKey count as down and up during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>(), s_Frame = new HashSet<KeyCode>();

		public static Gyroscope gyro { get; } = new Gyroscope();

		public static bool GetKeyDown(KeyCode key) { return s_Frame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Frame.Contains(key); }

		internal static void Press(KeyCode key) { s_Pressed.Add(key); }
		internal static void NextFrame() { s_Frame = s_Pressed; s_Pressed = new HashSet<KeyCode>(); }
		internal static void Reset() { s_Pressed.Clear(); s_Frame.Clear(); }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
	}
}
