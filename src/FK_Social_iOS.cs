/*
 * LogApp just writes one fixed marker line to Unity's log.
 */
using UnityEngine;

public class FK_Social_iOS : MonoBehaviour 
{
	public static void LogApp()
	{
        Debug.Log("FK_Social_iOS.LogApp();");
	}
}
