/*
 * Currency pickup whose Take starts removal and returns its Value, counting KEEPTHECHANGE when the
 * value is above 1.
 */
using UnityEngine;

public class Rupex : Pickup
{
	public int Value = 10;
	
	public Rupex()
	{
		m_Type = PickupTypes.Rupex;
	}
	
	public override float Take()
	{
		StartRemove();
		
		if(Value > 1)
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.KEEPTHECHANGE);
		}
		return Value;
	}
}
