/// <summary>
/// The upgradable skills in the upgrade menu's order; the value is the saved index.
/// </summary>
public enum UpgradeTypes
{
	DASH,
	SMASH,
	KITE,
	MAGNET,
	BONUSMODE,
	ENERGYDRINK
}
