// Stand-in for NGUI 2.x's UISlider: a value from 0 to 1; setting a new value raises onValueChange, as a drag does.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public OnValueChange onValueChange;
	[SerializeField] float m_Value = 1f;

	public float sliderValue
	{
		get { return m_Value; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == m_Value) return;
			m_Value = val;
			if (onValueChange != null) onValueChange(val);
		}
	}
}
