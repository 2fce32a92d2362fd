/*
 * Empty MonoBehaviour component that declares no members of its own.
 */
using UnityEngine;

public class FK_InAppPurchase_iOS_Listener : MonoBehaviour 
{

}
