/*
 * Scrolls the ground texture opposite to a world distance, scaled by the object's width over its
 * texture tiling.
 */
using UnityEngine;

class ScrollingGround : MonoBehaviour
{
	float toWorldUnits;
	private Vector2 scroll = Vector2.zero;
	void Start ()
	{
		toWorldUnits = this.gameObject.transform.localScale.x / renderer.material.mainTextureScale.x;
	}
	
	public void Scroll( float amount )
	{
		scroll.x += amount / toWorldUnits * 0.1f;
		renderer.material.SetTextureOffset("_MainTex",-scroll);
	}
	
}
