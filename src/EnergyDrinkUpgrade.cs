/// <summary>
/// Energy drink level: the share of BaseEnergy one drink gives back.
/// </summary>
public class EnergyDrinkUpgrade : Upgrade
{
	public float EnergyReplenished;

	public EnergyDrinkUpgrade(int aCost, float anEnergyReplenished)
		: base(aCost, UpgradeTypes.ENERGYDRINK)
	{
		EnergyReplenished = anEnergyReplenished;
	}
}
