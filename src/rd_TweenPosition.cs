/*
 * Moves the object's local position in a straight line from a given start to a given end,
 * following the base tweener's eased factor.
 */
using UnityEngine;

/// <summary>
/// Tweens the local position from from to to.
/// </summary>
public class rd_TweenPosition : rd_UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static rd_TweenPosition Begin(GameObject a_Go, float a_Duration, Vector3 a_From, Vector3 a_To, TweenMethod a_Method, float a_Delay = 0f)
	{
		rd_TweenPosition tween = Begin<rd_TweenPosition>(a_Go, a_Duration, a_Method, a_Delay, TweenStyle.Once);
		tween.from = a_From;
		tween.to = a_To;
		return tween;
	}

	protected override void OnUpdate(float a_Value)
	{
		// The start is given rather than read on begin, and a Spring factor above 1 (1.154 at t =
		// 0.5) carries the position past to.
		transform.localPosition = from + (to - from) * a_Value;
	}
}
