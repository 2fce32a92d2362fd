using UnityEngine;

/// <summary>
/// Base of the game's tweens. A tween runs on unscaled time from its start value (factor 0) to
/// its end value (factor 1) over duration, after its delay. A Once tween stops at the end, sends
/// CallWhenFinished to EventReceiver with itself and raises OnComplete; Loop and PingPong run on.
/// </summary>
public abstract class rd_UITweener : MonoBehaviour
{
	public enum TweenMethod
	{
		Linear,
		Spring,
		SineEaseInOut,
		CircEaseOut,
		CircEaseInOut,
		CubicEaseOut,
		BounceEaseIn,
		BounceEaseOut
	}

	public enum TweenStyle
	{
		Once,
		Loop,
		PingPong
	}

	public delegate void OnCompleteDelegate(GameObject a_Sender);
	public event OnCompleteDelegate OnComplete;

	public GameObject EventReceiver { get; set; }
	public string CallWhenFinished { get; set; }

	public float duration = 1f;
	public TweenMethod method = TweenMethod.Linear;
	public TweenStyle style = TweenStyle.Once;

	private float m_Factor;
	private bool m_Forward = true;
	private bool m_Playing;
	private bool m_Started;
	private float m_StartTime;
	private float m_LastTime;

	protected static T Begin<T>(GameObject a_Go, float a_Duration, TweenMethod a_Method, float a_Delay, TweenStyle a_Style) where T : rd_UITweener
	{
		T tween = a_Go.AddComponent<T>();
		tween.duration = a_Duration;
		tween.method = a_Method;
		tween.style = a_Style;
		tween.Play(true);
		tween.m_StartTime += a_Delay;
		return tween;
	}

	/// <summary>
	/// Runs toward the end value, or back toward the start value, from where the tween is now.
	/// </summary>
	public void Play(bool a_Forward)
	{
		m_Forward = a_Forward;
		m_StartTime = Time.realtimeSinceStartup;
		m_Playing = true;
	}

	/// <summary>
	/// Stops and goes back to the start value.
	/// </summary>
	public void Reset()
	{
		m_Playing = false;
		m_Factor = 0f;
		if (m_Started)
		{
			OnUpdate(Ease(0f));
		}
	}

	/// <summary>
	/// Called once, when the tween first starts; reads the start value where it is not given.
	/// </summary>
	protected virtual void OnBegin()
	{
	}

	protected abstract void OnUpdate(float a_Value);

	private void Update()
	{
		float time = Time.realtimeSinceStartup;
		if (!m_Playing || time < m_StartTime)
		{
			return;
		}
		if (!m_Started)
		{
			m_Started = true;
			OnBegin();
		}
		m_Factor += (time - Mathf.Max(m_LastTime, m_StartTime)) / duration * (m_Forward ? 1f : -1f);
		m_LastTime = time;
		if (style == TweenStyle.Loop)
		{
			m_Factor -= Mathf.Floor(m_Factor);
		}
		else if (style == TweenStyle.PingPong && (m_Factor > 1f || m_Factor < 0f))
		{
			m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
			m_Forward = !m_Forward;
		}
		m_Factor = Mathf.Clamp01(m_Factor);
		OnUpdate(Ease(m_Factor));
		if (style == TweenStyle.Once && m_Factor == (m_Forward ? 1f : 0f))
		{
			m_Playing = false;
			if (EventReceiver != null && !string.IsNullOrEmpty(CallWhenFinished))
			{
				EventReceiver.SendMessage(CallWhenFinished, this);
			}
			if (OnComplete != null)
			{
				OnComplete(gameObject);
			}
		}
	}

	private float Ease(float t)
	{
		switch (method)
		{
			case TweenMethod.Spring:
				return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Pow(1f - t, 2.2f);
			case TweenMethod.SineEaseInOut:
				return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			case TweenMethod.CircEaseOut:
				return Mathf.Sqrt(1f - (1f - t) * (1f - t));
			case TweenMethod.CircEaseInOut:
				t *= 2f;
				return t < 1f ? 0.5f - 0.5f * Mathf.Sqrt(1f - t * t) : 0.5f + 0.5f * Mathf.Sqrt(1f - (2f - t) * (2f - t));
			case TweenMethod.CubicEaseOut:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			case TweenMethod.BounceEaseIn:
				return 1f - BounceEaseOut(1f - t);
			case TweenMethod.BounceEaseOut:
				return BounceEaseOut(t);
		}
		return t;
	}

	private static float BounceEaseOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
