/*
 * Empty MonoBehaviour that FK_Cloud_iOS.Init attaches to the object it creates.
 */
using UnityEngine;

public class FK_Cloud_iOS_Listener : MonoBehaviour 
{
	
}
