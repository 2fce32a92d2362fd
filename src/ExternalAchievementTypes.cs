/// <summary>
/// The achievements kept by the platform's game service.
/// </summary>
public enum ExternalAchievementTypes
{
	FUKREYFAN,
	ANYBODYHOME,
	LORDOFDESTRUCTION,
	SUPERSTAR,
	SEINGSTARS,
	LIVINGONTHEEDGE,
	CRIMEFIGHTER,
	CATLOVER,
	KEEPTHECHANGE,
	KINGOFROOFTOPS,
	SHARETHEJOY,
	SOAKED
}
