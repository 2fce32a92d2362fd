using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Tweens the local scale from where it is when the tween starts to the given scale.
	/// </summary>
	public class rd_TweenScale : rd_UITweener
	{
		private Vector3 m_From;
		private Vector3 m_To;

		public static rd_TweenScale Begin(GameObject a_Go, float a_Duration, Vector3 a_To, TweenMethod a_Method, float a_Delay)
		{
			rd_TweenScale tween = Begin<rd_TweenScale>(a_Go, a_Duration, a_Method, a_Delay, TweenStyle.Once);
			tween.m_To = a_To;
			return tween;
		}

		protected override void OnBegin()
		{
			m_From = transform.localScale;
		}

		protected override void OnUpdate(float a_Value)
		{
			transform.localScale = m_From + (m_To - m_From) * a_Value;
		}
	}
}
