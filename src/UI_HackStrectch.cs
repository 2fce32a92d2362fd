/*
 * Each frame sets x scale to its Start value times m_fReferenceRatio divided by screen height over
 * width.
 */
using UnityEngine;

public class UI_HackStrectch : MonoBehaviour {
	private float m_fBaselocalScalX;
	
	public float m_fReferenceRatio = 1.5f; 
	
	private void Start () 
	{
		m_fBaselocalScalX = transform.localScale.x;
	}
	
	private void Update ()
	{
		float fInvRatio = (float)Screen.height / Screen.width;
	
		Vector3 vLocalScale = transform.localScale;
		vLocalScale.x = m_fBaselocalScalX * m_fReferenceRatio / fInvRatio;
	
		transform.localScale = vLocalScale;
	}
}
