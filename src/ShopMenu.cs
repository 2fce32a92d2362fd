/*
 * Runs the in-app shop screen. NGUI_ShopMenu creates one ShopEntry per ShopEntries value, indexed
 * by the enum's int value, and wires each buy button to BuySomething, which hands the product to
 * InAppPurchaseHandler or shows a failure message. The public SetItemToBought and
 * SetItemToNotBought mark a row's state. Closing the information panel calls UpdateMoney, after
 * which Update counts the displayed money toward the saved balance. Price labels are filled from
 * InAppPurchaseHandler.m_ID_Prices by the static UpdateLabelPrice.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one shop row. Setup must run before SetAsBought or SetAsNotBought because it caches the
/// root and the buy button.
/// </summary>
public class ShopEntry
{
	public ShopEntry()
	{
	}
	
	public void Setup(GameObject aEntryRoot, bool aIsConsumable, ShopEntries anEntry, UIButtonComponent.OnClickCallbackWithNumber aCallback)
	{
		m_Root = aEntryRoot;
		m_BuyButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("BuyButton", m_Root);
		m_IsConsumable = aIsConsumable;
		m_Entry = anEntry;
		
		// Registers the callback with the entry's int value, so BuySomething receives the product
		// that was clicked.
		m_BuyButton.AddCallback(aCallback, (int)anEntry);
	}
	
	/// <summary>
	/// Only non-consumable rows change: the check mark shows and the buy button hides, while
	/// consumable rows stay buyable.
	/// </summary>
	public void SetAsBought()
	{
		if(!m_IsConsumable)
		{
			NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_Root).gameObject.SetActive(true);
			m_BuyButton.gameObject.SetActive(false);
		}
	}
	
	public void SetAsNotBought()
	{
		if(!m_IsConsumable)
		{
			NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_Root).gameObject.SetActive(false);
			m_BuyButton.gameObject.SetActive(true);
		}
	}
	
	public bool IsConsumable
	{
		get{return m_IsConsumable;}
	}
	
	
	
	GameObject m_Root;
	UIButtonComponent m_BuyButton;
	ShopEntries m_Entry;
	bool m_IsConsumable;
}

public class NGUI_ShopMenu : MonoBehaviour
{
	private static NGUI_ShopMenu m_Instance = null;
    public static NGUI_ShopMenu Instance
    {
        get
        {
            return m_Instance;
        }
    }	

	UIRoot m_Root;
	
	/// <summary>
	/// Capacity matches the number of ShopEntries names. Start adds one entry per name, so each
	/// (int)ShopEntries value used as an index must be below that count.
	/// </summary>
	List<ShopEntry> m_Entries = new List<ShopEntry>(System.Enum.GetNames(typeof(ShopEntries)).Length);

	UIButtonComponent m_ExitButton;
	
	UILabel m_CurrentMoneyLabel;
	int m_CurrentMoney;
	int m_GoalMoney;
	
	GameObject m_BackgroundPanel;
	
	/// <summary>
	/// Money units per second for the counter. UpdateMoney sets it to the gap being closed, so the
	/// count takes about one second.
	/// </summary>
	float m_CountingSpeed;
	
	GameObject m_InformationPanel;
	UILabel m_InformationLabel;
	UIButtonComponent m_InformationButton;

	public GameObject m_Panel;
	public float m_fReferenceRatio = 1.4257812f;
	
	/// <summary>
	/// Depth-first search that checks a node before its children and stops descending once tf is
	/// set, so the first match in that order wins; callers pass tf as null.
	/// </summary>
	static void FindRecursively(Transform parent, string strName, ref Transform tf)
	{
		if (parent.name == strName) {
			tf=parent;
			return;
		}
		
		foreach (Transform child in parent)
		{ 
			if (tf != null) return;
			
			FindRecursively(child, strName, ref tf);
		}
	}

	/// <summary>
	/// Returns null when no transform in the subtree has that name.
	/// </summary>
	static Transform FindTransform(Transform parent, string strName)
	{
	    Transform tf = null;
	    FindRecursively(parent, strName, ref tf);
		
		return tf;
	}

	
	/// <summary>
	/// Does nothing before an instance exists. Looks up the labels ShopEntryPrice_0 to
	/// ShopEntryPrice_4 anywhere under the menu, inactive ones included because Transform
	/// enumeration covers them, and copies the price with the same index; missing labels are
	/// skipped.
	/// </summary>
	public static void UpdateLabelPrice()
	{
		if(Instance == null)
		{
			return;
		}
		
		string prefix = "ShopEntryPrice_";
		for(int i = 0; i < 5; ++i)
		{
			string entryName = prefix + i;
			
			Transform prize_Go = FindTransform(Instance.transform, entryName);
			if(prize_Go == null)
			{
				continue;
			}
			
			UILabel entryLabel = prize_Go.GetComponent<UILabel>();
			
			entryLabel.text = InAppPurchaseHandler.m_ID_Prices[i];
			entryLabel.color = Color.black;
		}
	}
	
	
	
	void Awake()
	{
		m_Instance = this;
	}

	void Start ()
	{
		m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_ShopMenu");
		m_BackgroundPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "BackgroundPanel");

		m_CurrentMoneyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("CurrentMoneyLabel", m_BackgroundPanel);
		
		m_ExitButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ExitButton", m_BackgroundPanel);
		m_ExitButton.AddCallback(Hide);

		// Entries are created before the Setup calls so every index exists; the five Setup calls
		// tie scene objects to enum values.
		for(int i = 0; i < System.Enum.GetNames(typeof(ShopEntries)).Length; ++i)
		{
			m_Entries.Add(new ShopEntry());
		}

		m_Entries[(int)ShopEntries.SMALLRUPEX].Setup(NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "SmallRupexShopEntry"), true, ShopEntries.SMALLRUPEX, BuySomething);
		m_Entries[(int)ShopEntries.MEDIUMRUPEX].Setup(NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "MediumRupexShopEntry"), true, ShopEntries.MEDIUMRUPEX, BuySomething);
		m_Entries[(int)ShopEntries.BIGRUPEX].Setup(NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "BigRupexShopEntry"), true, ShopEntries.BIGRUPEX, BuySomething);
		m_Entries[(int)ShopEntries.TENCOMBOSTART].Setup(NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "StartComboShopEntry"), false, ShopEntries.TENCOMBOSTART, BuySomething);
		m_Entries[(int)ShopEntries.BAILOUTALL].Setup(NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "KeysShopEntry"), false, ShopEntries.BAILOUTALL, BuySomething);
		
		m_InformationPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "InformationPanel");
		m_InformationLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("InformationLabel", m_InformationPanel);
		m_InformationButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("OkButton", m_InformationPanel);
		m_InformationButton.AddCallback(CloseInformation);
		
		gameObject.SetActive(false);
		
		// Runs after the menu is deactivated and still finds the labels, because it walks
		// transforms rather than active objects.
		UpdateLabelPrice();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		m_CurrentMoney = SavedStuff.Instance.AvailableMoney;
		m_CurrentMoneyLabel.text = m_CurrentMoney.ToString() + " Rx";
		// The goal equals the current value, so no counting animation runs on open.
		m_GoalMoney = m_CurrentMoney;
		
		UpdateBuyButtons();
	}
	
	void UpdateBuyButtons()
	{
		// Only marks items as bought; a row already shown as bought is not reset here when its
		// saved flag is false.
		if(SavedStuff.Instance.StartWith10Combo)
		{
			m_Entries[(int)ShopEntries.TENCOMBOSTART].SetAsBought();
		}
		
		if(SavedStuff.Instance.UnbailedAll)
		{
			m_Entries[(int)ShopEntries.BAILOUTALL].SetAsBought();
		}
	}
	
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
			Hide(null);
		
		if(m_GoalMoney != m_CurrentMoney)
		{
			// MoveTowards steps by m_CountingSpeed * deltaTime and the int cast truncates: from 0
			// toward 1000 at speed 1000 with deltaTime 0.016, the value becomes 16.
			m_CurrentMoney = (int)Mathf.MoveTowards(m_CurrentMoney, m_GoalMoney, m_CountingSpeed * Time.deltaTime);
			m_CurrentMoneyLabel.text = m_CurrentMoney.ToString() + " Rx";
		}
		
		UpdateScaleWildth();
	}
	
	/// <summary>
	/// Same aspect rule as the objectives menu: the x scale is 1 when height/width equals
	/// m_fReferenceRatio.
	/// </summary>
	void UpdateScaleWildth()
	{
		float heightToWidth = (float)Screen.height / Screen.width;
		
		Vector3 scale = m_Panel.transform.localScale;
		scale.x = m_fReferenceRatio / heightToWidth;
		m_Panel.transform.localScale = scale;
	}
	
	void BuySomething (int aProductIndex)
	{
		// When billing is unsupported, no purchase is attempted and the information panel gives
		// the reason.
		if(InAppPurchaseHandler.BillingSupported)
		{
			InAppPurchaseHandler.BuyProduct((ShopEntries)aProductIndex);
		}
		else
		{
			ShowInformationAboutPurchaseFailed("Shopping not possible");
		}
	}
	
	/// <summary>
	/// Called only from CloseInformation. It sets the speed to the full gap, e.g. 100000 when
	/// counting from 0 to 100000, so the counter reaches the goal in about one second.
	/// </summary>
	void UpdateMoney()
	{
		if(m_GoalMoney != SavedStuff.Instance.AvailableMoney)
		{
			m_GoalMoney = SavedStuff.Instance.AvailableMoney;
			m_CountingSpeed = m_GoalMoney - m_CurrentMoney;
		}
	}

	public void Hide(GameObject a_Sender)
	{
		gameObject.SetActive(false);
		NGUI_InGameHud.Instance.Show();
	}
	
	/// <summary>
	/// Shows the purchase message, then marks the row; for consumables only the message changes.
	/// </summary>
	public void SetItemToBought(int anIndex)
	{
		ShowInformationAboutSomethingBought((ShopEntries)anIndex);
		m_Entries[anIndex].SetAsBought();
	}
	
	public void SetItemToNotBought(int anIndex)
	{
		m_Entries[anIndex].SetAsNotBought();
	}
	
	public void ShowInformationAboutPurchaseFailed(string aWhyString)
	{
		m_InformationLabel.text = aWhyString;
		m_InformationPanel.SetActive(true);
	}
	
	/// <summary>
	/// A value not listed keeps the previous label text, but the panel is still shown.
	/// </summary>
	public void ShowInformationAboutSomethingBought (ShopEntries anEntryBought) 
	{
		switch(anEntryBought)
		{
		case ShopEntries.SMALLRUPEX:
			m_InformationLabel.text = "A bag of rupex bought\n100 000 added to the bank";
			break;
		case ShopEntries.MEDIUMRUPEX:
			m_InformationLabel.text = "A suitcase of rupex bought\n1 000 000 added to the bank";
			break;
		case ShopEntries.BIGRUPEX:
			m_InformationLabel.text = "A safe of rupex bought!\n10 000 000 added to the bank";
			break;
		case ShopEntries.BAILOUTALL:
			m_InformationLabel.text = "Golden keys bought!\nNow all characters are available";
			break;
		case ShopEntries.TENCOMBOSTART:
			m_InformationLabel.text = "10x combo start bought!\nYou will begin each run\nwith a 10x combo";
			break;
		}
		m_InformationPanel.SetActive(true);
	}

	/// <summary>
	/// Closing the message is where a purchase's new balance is picked up and the counter starts
	/// moving.
	/// </summary>
	public void CloseInformation(GameObject anObject)
	{
		m_ExitButton.gameObject.SetActive(true);
		m_InformationPanel.SetActive(false);
		UpdateMoney();
	}
}
