/*
 * Holds any object on a GameObject so other code can read it back later.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Taldeto Comp/UIUserData")]
public class UIUserData : MonoBehaviour {
	private	object	m_UserData;
	public object UserData
	{
		get{return m_UserData;}
		set{m_UserData = value;}
	}
}
