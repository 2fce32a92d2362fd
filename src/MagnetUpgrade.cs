/// <summary>
/// Magnet level: pull radius in meters and duration in seconds.
/// </summary>
public class MagnetUpgrade : Upgrade
{
	public float Radius;
	public float MagnetTime;

	public MagnetUpgrade(int aCost, float aRadius, float aMagnetTime)
		: base(aCost, UpgradeTypes.MAGNET)
	{
		Radius = aRadius;
		MagnetTime = aMagnetTime;
	}
}
