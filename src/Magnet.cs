/*
 * Magnet pickup; Take starts removal and returns the magnet duration from player stats.
 */
using UnityEngine;

internal class Magnet : Pickup 
{
	public Magnet()
	{
		m_Type = PickupTypes.Magnet;
	}

	public override float Take()
	{
		StartRemove();
		return Game.Instance.PlayerStats.MagnetTime;
	}
}
