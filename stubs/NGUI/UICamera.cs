// Stand-in for NGUI 2.x's UICamera: finds the UI camera for a layer; Click is the host's finger on a button.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI camera sits on the layer it renders.
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (UICamera cam in FindObjectsOfType(typeof(UICamera)))
		{
			if (cam.gameObject.layer == layer) return cam;
		}
		return null;
	}

	// Like a touch released on go: OnClick reaches it only while it is active with an enabled collider.
	public static void Click(GameObject go)
	{
		Collider col = go.collider;
		if (go.activeInHierarchy && col != null && col.enabled) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
