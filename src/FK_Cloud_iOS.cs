/*
 * Static methods that only log their own call and arguments, except Init, which creates a
 * GameObject carrying the listener component and stores it in go.
 */
using UnityEngine;

public class FK_Cloud_iOS : MonoBehaviour 
{
    public static GameObject go;

	public static void Init() 
	{
        go = new GameObject("_FK_iOS_Cloud");
        go.AddComponent<FK_Cloud_iOS_Listener>();
	} 
	
	public static void LogApp()
	{
        Debug.Log("FK_Cloud_iOS.LogApp();");
	}
	
	public static void SaveDatas( string datas , int key )
	{
        Debug.Log("FK_Cloud_iOS.SaveDatas(" + datas + ", " + key + ");");
	}
	
	public static void LoadDatas()
	{
        Debug.Log("FK_Cloud_iOS.LoadDatas();");
	}
}
