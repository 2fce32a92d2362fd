/*
 * Pickup subclass whose constructor tags it with the LotteryTicket pickup type.
 */
using UnityEngine;

public class BonusPowerup : Pickup 
{
	public BonusPowerup()
	{
		m_Type = PickupTypes.LotteryTicket;
	}	
}
