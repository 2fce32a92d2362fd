/*
 * Enlarges its object while a finger hovers over it and restores the scale recorded in Start
 * otherwise; e.g. factor 1.5 on scale 2 gives 3.
 */
using UnityEngine;

public class TBHoverChangeScale : MonoBehaviour
{
	public float hoverScaleFactor = 1.5f;
	private Vector3 originalScale = Vector3.one;
	
	void Start()
	{
		this.originalScale = this.transform.localScale;
	}
	
	void OnFingerHover( FingerHoverEvent e )
	{
		if( e.Phase == FingerHoverPhase.Enter )
		{
			this.transform.localScale = this.hoverScaleFactor * this.originalScale;
		}
		else
		{
			this.transform.localScale = this.originalScale;
		}
	}
}
