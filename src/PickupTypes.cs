/// <summary>
/// The kinds of pickup.
/// </summary>
public enum PickupTypes
{
	Magnet,
	LotteryTicket,
	EnergyDrink,
	FuckDaPolice,
	Rupex,
	PaperMoney
}
