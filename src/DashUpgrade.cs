/// <summary>
/// Dash level: energy cost of one dash (out of BaseEnergy) and the share of danger time a dash removes.
/// </summary>
public class DashUpgrade : Upgrade
{
	public float EnergyCostForOneDash;
	public float DangerTimeReductionInPercent;

	public DashUpgrade(int aCost, bool anAirDash, float anEnergyCost, float aDangerTimeReduction)
		: base(aCost, UpgradeTypes.DASH)
	{
		EnergyCostForOneDash = anEnergyCost;
		DangerTimeReductionInPercent = aDangerTimeReduction;
	}
}
