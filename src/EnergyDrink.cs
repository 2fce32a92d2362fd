/*
 * Energy pickup; Take starts removal and returns the energy percent the player regains.
 */
using UnityEngine;

public class EnergyDrink : Pickup 
{
	public EnergyDrink()
	{
		m_Type = PickupTypes.EnergyDrink;
	}

	public override float Take()
	{
		StartRemove();
		return Game.Instance.PlayerStats.EnergyPercentBackFromDrinking;
	}
}
