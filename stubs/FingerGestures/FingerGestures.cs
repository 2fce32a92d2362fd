// Stand-in for FingerGestures (the touch gesture library): the global touch filter, the tap and swipe recognizers with
// their gestures, and the finger hover event. FeedTap/FeedSwipe are the host's finger: they pass a finished touch to
// every active recognizer unless the global filter rejects it.
using UnityEngine;

public class FingerGestures
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);
	public enum SwipeDirection { Right, Left, Up, Down }

	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	public static void FeedTap(Vector2 screenPos)
	{
		if (!Accepts(screenPos)) return;
		foreach (TapRecognizer r in Object.FindObjectsOfType(typeof(TapRecognizer)))
			if (r.enabled) r.Tap(screenPos);
	}

	public static void FeedSwipe(SwipeDirection dir, Vector2 screenPos)
	{
		if (!Accepts(screenPos)) return;
		foreach (SwipeRecognizer r in Object.FindObjectsOfType(typeof(SwipeRecognizer)))
			if (r.enabled) r.Swipe(dir, screenPos);
	}

	static bool Accepts(Vector2 pos)
	{
		return GlobalTouchFilter == null || GlobalTouchFilter(0, pos);
	}
}

public class Gesture
{
	public Vector2 Position;
}

public class TapGesture : Gesture
{
	public int Taps;
}

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction;
}

public abstract class GestureRecognizerTS<T> : MonoBehaviour where T : Gesture
{
	public delegate void GestureEventHandler(T gesture);
	public event GestureEventHandler OnGesture;

	// Raises OnGesture, then sends the gesture message to this GameObject.
	protected void Raise(T gesture, string message)
	{
		if (OnGesture != null) OnGesture(gesture);
		SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
	}
}

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
	const float MaxDelayBetweenTaps = 0.3f;

	public int RequiredTaps = 1;
	int m_Taps;
	float m_LastTapTime;

	// Taps count up while each follows the last within MaxDelayBetweenTaps (unscaled time); a slower one starts over.
	internal void Tap(Vector2 pos)
	{
		float now = Time.realtimeSinceStartup;
		if (m_Taps > 0 && now - m_LastTapTime > MaxDelayBetweenTaps) m_Taps = 0;
		m_LastTapTime = now;
		if (++m_Taps < RequiredTaps) return;
		TapGesture gesture = new TapGesture { Position = pos, Taps = m_Taps };
		m_Taps = 0;
		Raise(gesture, "OnTap");
	}
}

public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture>
{
	internal void Swipe(FingerGestures.SwipeDirection dir, Vector2 pos)
	{
		Raise(new SwipeGesture { Position = pos, Direction = dir }, "OnSwipe");
	}
}

public enum FingerHoverPhase { Enter, Exit }

public class FingerHoverEvent
{
	public FingerHoverPhase Phase;
}
