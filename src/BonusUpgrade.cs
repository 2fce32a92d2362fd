/// <summary>
/// Bonus mode level: its length in seconds.
/// </summary>
public class BonusUpgrade : Upgrade
{
	public float BonusTime;

	public BonusUpgrade(int aCost, float aBonusTime)
		: base(aCost, UpgradeTypes.BONUSMODE)
	{
		BonusTime = aBonusTime;
	}
}
