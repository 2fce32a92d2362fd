/*
 * On Start, iOS players call LogApp on three classes, and every other platform destroys this
 * GameObject.
 */
using UnityEngine;

public class FK_External_iOS_Core : MonoBehaviour 
{
	void Start()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			Init();
			LogApp();
		}
		else
		{
			GameObject.Destroy( gameObject );
		}
	}
	
	void Init()
	{
	}
	
	void LogApp()
	{
		FK_InAppPurchase_iOS.LogApp();
		FK_Social_iOS.LogApp();
		FK_Cloud_iOS.LogApp();
	}
	
}
