using UnityEngine;
[AddComponentMenu("NGUI/Taldeto Comp/UIFingerGestureBypasser")]
public class UIFingerGestureBypasser : MonoBehaviour
{
	public LayerMask NGUILayer;//our NGUI layer
	private Camera NGUICamera;//our NGUI camera
	//do the ray cast?
	bool ShouldProcessTouch(int fingerIndex, Vector2 position)
	{

		// The ray comes from the interface camera, so the layer test sees interface colliders.
		Ray newRay = NGUICamera.ScreenPointToRay(position);

		// True means nothing on layer 16 was hit, so the touch is left to the gestures.
		bool missedInterface = !(Physics.Raycast(newRay,Mathf.Infinity,1<<16));

		return missedInterface;
	}
	void Start()
	{
		//find our NGUI Camera
		NGUICamera = UICamera.FindCameraForLayer(16).camera;
		//set our ray caster
		FingerGestures.GlobalTouchFilter = this.ShouldProcessTouch;
	}
}
