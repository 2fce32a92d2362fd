/// <summary>
/// One level of a skill, one row of its upgrade table. Buying raises the saved level by one.
/// </summary>
public abstract class Upgrade
{
	public int Cost;
	private UpgradeTypes m_Type;

	protected Upgrade(int aCost, UpgradeTypes aType)
	{
		Cost = aCost;
		m_Type = aType;
	}

	public bool TryBuy()
	{
		if(Cost > SavedStuff.Instance.AvailableMoney)
		{
			return false;
		}
		SavedStuff.Instance.UpgradeStat(Cost, m_Type);
		Game.Instance.PlayerStats.Update();
		return true;
	}
}
