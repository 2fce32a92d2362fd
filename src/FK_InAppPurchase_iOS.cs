/*
 * LogApp only writes a fixed marker line to Unity's console.
 */
using UnityEngine;

public class FK_InAppPurchase_iOS : MonoBehaviour 
{
	public static void LogApp()
	{
        Debug.Log("FK_InAppPurchase_iOS.LogApp();");
	}
}
