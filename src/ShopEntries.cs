/// <summary>
/// The shop's products in its order; the value indexes the product ids and prices.
/// </summary>
public enum ShopEntries
{
	SMALLRUPEX,
	MEDIUMRUPEX,
	BIGRUPEX,
	TENCOMBOSTART,
	BAILOUTALL
}
