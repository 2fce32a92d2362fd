using UnityEngine;

/// <summary>
/// Tweens the widget's colour and alpha from its colour when the tween starts to the given one.
/// </summary>
public class rd_TweenColor : rd_UITweener
{
	private UIWidget m_Widget;
	private Color m_From;
	private Color m_To;

	public static rd_TweenColor Begin(GameObject a_Go, float a_Duration, Color a_To, TweenMethod a_Method = TweenMethod.Linear, float a_Delay = 0f, TweenStyle a_Style = TweenStyle.Once)
	{
		rd_TweenColor tween = Begin<rd_TweenColor>(a_Go, a_Duration, a_Method, a_Delay, a_Style);
		tween.m_To = a_To;
		return tween;
	}

	protected override void OnBegin()
	{
		m_Widget = GetComponent<UIWidget>();
		m_From = m_Widget.color;
	}

	protected override void OnUpdate(float a_Value)
	{
		m_Widget.color = Color.Lerp(m_From, m_To, a_Value);
	}
}
