// Stand-in for UnityEngine's Camera (Unity 4 API subset used by the game). Renders nothing; ScreenPointToRay
// follows the camera's pose, field of view or orthographic size and the screen size.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;

		public Ray ScreenPointToRay(Vector3 position)
		{
			float half = Screen.height / 2f;
			float x = (position.x - Screen.width / 2f) / half, y = (position.y - half) / half;
			Quaternion q = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + q * new Vector3(x * orthographicSize, y * orthographicSize, 0f), q * Vector3.forward);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Ray(transform.position, q * new Vector3(x * t, y * t, 1f));
		}
	}
}
