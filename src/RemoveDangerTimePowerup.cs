/*
 * Pickup subclass whose constructor tags it with the FuckDaPolice pickup type.
 */
using UnityEngine;

public class RemoveDangerTimePowerup : Pickup 
{
	public RemoveDangerTimePowerup()
	{
		m_Type = PickupTypes.FuckDaPolice;
	}	
}
