/*
 * Spawns translucent white spheres without colliders; each UpdateBalls call grows them and lowers
 * alpha by 1.75 per second, destroying a sphere at zero, so one lasts about 0.29 seconds. Growth
 * uses the latest Create's endRadius for all spheres.
 */
using UnityEngine;
using System.Collections.Generic;

class MongoBalls
{
	static List<GameObject> balls = new List<GameObject>();
	private static Shader shadie = Shader.Find("Transparent/Diffuse");
	static float endRad;
	public static void Create(Vector3 pos, float rad, float endRadius)
	{
		endRad = endRadius;
		GameObject ngo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		GameObject.Destroy(ngo.collider);
		ngo.transform.position = pos;
		ngo.renderer.material.color = Color.white - new Color(0,0,0,0.5f);
		ngo.transform.localScale = Vector3.one * 0.1f;
		ngo.renderer.material.shader = shadie;
		balls.Add(ngo);
	}
	public static void UpdateBalls( float dTime )
	{
		// Walking backwards lets RemoveAt drop a sphere without skipping the next.
		for(int i = (balls.Count - 1); i >= 0 ; i--)
		{
			balls[i].transform.localScale += Vector3.one * (20 + endRad * 2) * dTime;
			balls[i].renderer.material.color -= new Color(0,0,0,dTime * 1.75f);
			if(balls[i].renderer.material.color.a <= 0)
			{
				GameObject.Destroy(balls[i]);
				balls.RemoveAt(i);
			}
		}
	}
}
