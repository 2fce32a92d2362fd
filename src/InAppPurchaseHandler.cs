using Services;

/// <summary>
/// Real-money shop. Goods are granted only when billing reports the purchase as paid.
/// </summary>
public static class InAppPurchaseHandler
{
	/// <summary>
	/// Indexed by (int)ShopEntries. The shop shows these until Init has the store's prices.
	/// </summary>
	public static string[] m_ID_Prices = new string[] { "", "", "", "", "" };
	private static string[] m_ProductIDs = new string[] { "rupex_bag", "rupex_suitcase", "rupex_safe", "combo_start", "golden_keys" };

	public static void Init()
	{
		for(int i = 0; i < m_ProductIDs.Length; i++)
		{
			m_ID_Prices[i] = Billing.GetPrice(m_ProductIDs[i]);
		}
		NGUI_ShopMenu.UpdateLabelPrice();
	}

	public static bool BillingSupported
	{
		get { return Billing.Supported; }
	}

	public static void BuyProduct(ShopEntries anEntry)
	{
		Billing.Purchase(m_ProductIDs[(int)anEntry], PurchaseSucceeded, PurchaseFailed);
	}

	private static void PurchaseSucceeded(string aProductID)
	{
		ShopEntries entry = (ShopEntries)System.Array.IndexOf(m_ProductIDs, aProductID);
		switch(entry)
		{
		case ShopEntries.SMALLRUPEX: SavedStuff.Instance.AddMoneyToBank(100000); break;
		case ShopEntries.MEDIUMRUPEX: SavedStuff.Instance.AddMoneyToBank(1000000); break;
		case ShopEntries.BIGRUPEX: SavedStuff.Instance.AddMoneyToBank(10000000); break;
		case ShopEntries.TENCOMBOSTART: SavedStuff.Instance.Enable10XCombo(); break;
		case ShopEntries.BAILOUTALL: SavedStuff.Instance.UnlockAllCharacters(); break;
		}
		// Paid goods are written at once, not only on pause or quit.
		CloudDataHandler.SaveToPlayerPrefs();
		UnityEngine.PlayerPrefs.Save();
		NGUI_ShopMenu.Instance.SetItemToBought((int)entry);
	}

	private static void PurchaseFailed(string aProductID, string aReason)
	{
		NGUI_ShopMenu.Instance.SetItemToNotBought(System.Array.IndexOf(m_ProductIDs, aProductID));
		NGUI_ShopMenu.Instance.ShowInformationAboutPurchaseFailed("Purchase failed\n" + aReason);
	}
}
