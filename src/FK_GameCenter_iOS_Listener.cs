/*
 * Empty MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

public class FK_GameCenter_iOS_Listener : MonoBehaviour 
{

}
