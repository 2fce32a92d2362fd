/*
 * Fades and scales a renderer. FadeOut detaches it, grows it towards 2.5 times its start scale and
 * fades alpha to 0. FadeIn reattaches it at its stored local position and scale and fades alpha
 * back to 0.75. Update moves alpha by 2.5 per second, so each fade lasts 0.3 seconds.
 */
using UnityEngine;

class ShadowController : MonoBehaviour
{
	private bool m_IsInterpolating;
	private Vector3 m_Pos;
	private Vector3 m_StartScale;
	private Vector3 m_TargetSize = Vector3.one;
	private float m_TargetAlpha = 1;
	private Color m_TargetColor = Color.white;
	
	void Awake()
	{
		// Resting alpha is 0.75, which FadeIn returns to.
		m_TargetColor.a = 0.75f;
		m_Pos = transform.localPosition;
		m_StartScale = transform.localScale;
		renderer.material.color = m_TargetColor;
	}
	
	void Update()
	{
		if (m_IsInterpolating == true)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, m_TargetSize, 7 * Time.deltaTime);
			m_TargetColor.a = Mathf.MoveTowards(m_TargetColor.a, m_TargetAlpha, 2.5f * Time.deltaTime);
			renderer.material.color = m_TargetColor;
			
			// Only alpha ends the interpolation; at 7 units per second the scale may still be
			// short of its target when alpha arrives.
			if (Mathf.Approximately(m_TargetColor.a, m_TargetAlpha))
			{
				m_IsInterpolating = false;
			}
		}
	}

	public void SetDistanceFromGround(float aDistance)
	{
	}

	public void FadeOut()
	{		
		m_IsInterpolating = true;
		transform.parent = null;
		m_TargetSize = m_StartScale * 2.5f;
		m_TargetAlpha = 0;
	}
	
	public void FadeIn(Transform aTransform)
	{
		renderer.enabled = true;
		m_IsInterpolating = true;
		transform.parent = aTransform;
		transform.localPosition = m_Pos;
		m_TargetSize = m_StartScale;
		transform.localScale = m_TargetSize;
		m_TargetAlpha = 0.75f;
	}
	
	public void Enable()
	{
		renderer.enabled = true;		
	}
	
	public void Disable()
	{
		renderer.enabled = false;
	}
}
