/// <summary>
/// The player's skill values, taken from the upgrade table rows of the current levels.
/// </summary>
public class UpgradableStats
{
	public float DashCost;
	public float DashDangerTimeReduction;
	public float KiteGravity;
	public float SmashRadius;
	public float MagnetRadius;
	public float MagnetTime;
	public float EnergyPercentBackFromDrinking;
	public float BonusTime;

	/// <summary>
	/// Follows the levels saved in SavedStuff.
	/// </summary>
	public void Update()
	{
		SavedStuff saved = SavedStuff.Instance;
		TakeRows(saved.GetActiveIndex(UpgradeTypes.DASH), saved.GetActiveIndex(UpgradeTypes.SMASH),
			saved.GetActiveIndex(UpgradeTypes.KITE), saved.GetActiveIndex(UpgradeTypes.MAGNET),
			saved.GetActiveIndex(UpgradeTypes.ENERGYDRINK), saved.GetActiveIndex(UpgradeTypes.BONUSMODE));
	}

	/// <summary>
	/// Debug: the last row of every table, without changing the saved levels.
	/// </summary>
	public void UpgradeEverythingToMax()
	{
		AvailableUpgrades u = Game.Instance.AvailableUpgrades;
		TakeRows(u.DashUpgrades.Count - 1, u.PowerSmashUpgrades.Count - 1, u.KiteUpgrades.Count - 1,
			u.MagnetUpgrades.Count - 1, u.EnergyDrinkUpgrades.Count - 1, u.BonusTimeUpgrades.Count - 1);
	}

	private void TakeRows(int aDash, int aSmash, int aKite, int aMagnet, int anEnergyDrink, int aBonus)
	{
		AvailableUpgrades u = Game.Instance.AvailableUpgrades;
		DashCost = u.DashUpgrades[aDash].EnergyCostForOneDash;
		DashDangerTimeReduction = u.DashUpgrades[aDash].DangerTimeReductionInPercent;
		SmashRadius = u.PowerSmashUpgrades[aSmash].Radius;
		KiteGravity = u.KiteUpgrades[aKite].GravityReductionInPercent;
		MagnetRadius = u.MagnetUpgrades[aMagnet].Radius;
		MagnetTime = u.MagnetUpgrades[aMagnet].MagnetTime;
		EnergyPercentBackFromDrinking = u.EnergyDrinkUpgrades[anEnergyDrink].EnergyReplenished;
		BonusTime = u.BonusTimeUpgrades[aBonus].BonusTime;
	}
}
