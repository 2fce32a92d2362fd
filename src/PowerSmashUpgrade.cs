/// <summary>
/// Piledrive level: extra smash radius in meters.
/// </summary>
public class PowerSmashUpgrade : Upgrade
{
	public float Radius;

	public PowerSmashUpgrade(int aCost, float aRadius)
		: base(aCost, UpgradeTypes.SMASH)
	{
		Radius = aRadius;
	}
}
