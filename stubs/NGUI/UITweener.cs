// Stand-in for NGUI 2.x's UITweener with TweenPosition and TweenScale: runs in Update on unscaled time (NGUI's default)
// and, when a Once play ends in either direction, sends callWhenFinished to eventReceiver with itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float m_Factor;
	float m_Direction = 1f;
	bool m_Started;
	float m_StartTime;
	float m_LastTime;

	public void Play(bool forward)
	{
		m_Direction = forward ? 1f : -1f;
		m_LastTime = Mathf.Max(m_LastTime, Time.realtimeSinceStartup); // time spent stopped does not count
		enabled = true;
	}

	// Back to the start of the current direction; the delay applies again on the next play.
	public void Reset()
	{
		m_Started = false;
		m_Factor = m_Direction < 0f ? 1f : 0f;
		Sample();
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!m_Started)
		{
			m_Started = true;
			m_StartTime = m_LastTime = now + delay;
		}
		if (now < m_StartTime) return;

		m_Factor += duration > 0f ? m_Direction * (now - m_LastTime) / duration : m_Direction;
		m_LastTime = now;
		bool finished = false;
		if (m_Factor > 1f || m_Factor < 0f)
		{
			if (style == Style.Loop) m_Factor -= Mathf.Floor(m_Factor);
			else if (style == Style.PingPong) { m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor; m_Direction = -m_Direction; }
			else { m_Factor = Mathf.Clamp01(m_Factor); finished = true; }
		}
		Sample();
		if (!finished) return;

		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample()
	{
		float f = m_Factor;
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f); break;
			case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: f = 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI); break;
			case Method.BounceIn: f = Bounce(f); break;
			case Method.BounceOut: f = 1f - Bounce(1f - f); break;
		}
		OnUpdate(f);
	}

	// Rises from 0 and lands on 1 in shrinking hops.
	static float Bounce(float t)
	{
		return 1f - Mathf.Abs(Mathf.Cos(t * Mathf.PI * 2.5f)) * (1f - t) * (1f - t);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}
