/// <summary>
/// Kite level: the factor gravity is scaled by while flying.
/// </summary>
public class KiteUpgrade : Upgrade
{
	public float GravityReductionInPercent;

	public KiteUpgrade(int aCost, bool aKiteDash, float aGravity)
		: base(aCost, UpgradeTypes.KITE)
	{
		GravityReductionInPercent = aGravity;
	}
}
