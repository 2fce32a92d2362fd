/*
 * Runs an upgrade shop screen: Start looks up its widgets once, builds one SkillPanel per skill
 * and hides the object until Show is called. Show loads the saved money, fills every panel through
 * SetupSkills and selects the first one. Clicks and purchases go back through SelectSkillPanel,
 * which copies the chosen panel into the detail area and arms the upgrade button only for an
 * affordable panel. A purchase sets a money goal that Update counts toward each frame. Achievement
 * notices arrive as a list and are shown one after another through tween-finished callbacks into
 * TweenNextAchievement.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Acts as a scene-wide singleton through Instance and as an achievement observer registered in
/// Start.
/// </summary>
public class NGUI_UpgradeMenu : MonoBehaviour, IGUIAchievementObserver
{
	/// <summary>
	/// Panel whose x scale UpdateScaleWildth stretches every frame to the current screen shape.
	/// </summary>
	public GameObject m_Panel;
	
	private UIRoot m_Root;
    /// <summary>
    /// Set by Show and read by Hide to pick the screen to return to.
    /// </summary>
    private bool m_FromMainMenu;

    /// <summary>
    /// Assigned in Awake, and the SkillPanel constructors read it during Start; they can only
    /// register their click callbacks because Awake has already run.
    /// </summary>
    private static NGUI_UpgradeMenu m_Instance;
    public static NGUI_UpgradeMenu Instance
    {
        get { return m_Instance; }
    }

    private GameObject m_BackgroundPanel;
    private GameObject m_UpgradePanel;

    private UIButtonComponent m_ExitButton;
    private UILabel m_CurrentMoneyLabel;

    /// <summary>
    /// Height-to-width ratio at which the panel keeps an x scale of 1.
    /// </summary>
    public float m_fReferenceRatio = 1.4257812f;

	/// <summary>
	/// m_CurrentMoney is the value on screen and m_GoalMoney is the value it counts toward; Show
	/// sets both equal, so nothing animates when the menu opens.
	/// </summary>
	private int m_CurrentMoney;
    private int m_GoalMoney;

    private UIPanel m_SkillSlidePanel;

    private GameObject m_SelectedSkillPanel;

    private UILabel m_SelectedSkillDescriptionLabel;
    private UILabel m_SelectedSkillPriceLabel;
    private UILabel m_SelectedSkillPriceCurrencyLabel;
    private UILabel m_SelectedSkillNameLabel;
    private UILabel m_SelectedSkillStatsLabel;

    private UIButtonComponent m_UpgradeButton;
    private UISprite m_UpgradeButtonBackground;
    private UISprite m_UpgradeButtonForeground;
    /// <summary>
    /// Order matters: SetupSkills pairs the panel at index i with UpgradeTypes value i, and Show
    /// selects index 0 first.
    /// </summary>
    private IList<SkillPanel> m_SkillPanels = new List<SkillPanel>();
    /// <summary>
    /// The panel shown in the detail area; Show sets it before any click can reach SkillSelected.
    /// </summary>
    private SkillPanel m_SelectedPanel;
    private UITexture m_SelectedSkillArtTexture;

    public Texture DashTexture;
    public Texture AirDashTexture;
    public Texture KiteTexture;
    public Texture KiteDashTexture;
    public Texture PileDriveTexture;
    public Texture EnergyDrinkTexture;
    public Texture MagnetTexture;
    public Texture BonusModeTexture;

    /// <summary>
    /// Pending achievement notices and the index of the one on screen; TweenNextAchievement
    /// advances the index.
    /// </summary>
    private IList<AchievementHandler.GUIAchievementData> m_CurrentAchievements;
    private int m_CurrentAchievementIndex;
    private GameObject m_AchievementPanel;
    private UILabel m_AchievementDescriptionLabel;
    private UILabel m_AchievementRewardLabel;
    /// <summary>
    /// Units per second for the money counter. BuyUpgrade sets it to the full gap, so the count
    /// takes about one second.
    /// </summary>
    private float m_MoneyCountingSpeed;

    /// <summary>
    /// Ignored while the menu root is inactive or the list is empty. The first entry is shown at
    /// once, and a chain to the next entry is armed only when more than one achievement arrived.
    /// </summary>
    void IGUIAchievementObserver.SetCompletedAchievement(IList<AchievementHandler.GUIAchievementData> a_CurrentAchievements)
    {
        if (!m_Root.gameObject.activeSelf || a_CurrentAchievements.Count == 0)
        {
            return;
        }

        m_CurrentAchievements = a_CurrentAchievements;
        m_CurrentAchievementIndex = 0;
        m_AchievementDescriptionLabel.text = a_CurrentAchievements[m_CurrentAchievementIndex].Description;
        // The reward label starts nearly invisible at 0.01 scale; its own tweener, restarted at
        // the end of this method, animates it up from there.
        m_AchievementRewardLabel.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        m_AchievementRewardLabel.text = a_CurrentAchievements[m_CurrentAchievementIndex].Reward + " rx";
        
        m_AchievementPanel.SetActive(true);
        UITweener[] tweeners = m_AchievementPanel.GetComponents<UITweener>();

        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Reset();
            tweeners[i].Play(true);
            // Finish callbacks are cleared first so a chain left over from an earlier list cannot
            // fire. Only delayed tweeners get the callback, so the next notice starts once the
            // delayed part ends. NGUI invokes callWhenFinished by name on eventReceiver, so
            // renaming TweenNextAchievement would stop the chain.
            tweeners[i].eventReceiver = null;
            tweeners[i].callWhenFinished = string.Empty;

            if (tweeners[i].delay > 0 && m_CurrentAchievements.Count > 1)
            {
                tweeners[i].eventReceiver = gameObject;
                tweeners[i].callWhenFinished = "TweenNextAchievement";
            }
        }

        m_AchievementRewardLabel.gameObject.GetComponent<UITweener>().Reset();
        m_AchievementRewardLabel.gameObject.GetComponent<UITweener>().Play(true);
    }

    private void Awake()
    {
        // Runs before any Start, which lets the SkillPanel constructors in Start reach Instance.
        m_Instance = this;
    }

	// Use this for initialization
    void Start()
    {
		// The registration stays in place while the menu is hidden, so SetCompletedAchievement
		// checks whether the menu root is active before showing anything.
		AchievementHandler.SubjectInstance.RegisterObserver(this);

        // The root is found by name among active scene objects; the lookups after it search under
        // the root or its panels and include inactive children.
        m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_UpgradeMenu");
        m_BackgroundPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "BackgroundPanel");
        
        m_UpgradePanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "UpgradePanel");

        m_ExitButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ExitButton", m_UpgradePanel);
        m_ExitButton.AddCallback(Hide);

        m_CurrentMoneyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("CurrentMoneyLabel", m_Root.gameObject);

        m_SkillSlidePanel = NGUI_Utility.FindWidgetIncludeInactive<UIPanel>("SkillSlidePanel", m_UpgradePanel);
        // The numeric prefixes in the entry names do not set the order. The list order here must
        // follow the UpgradeTypes numbering for SetupSkills to give each panel its own skill.
        m_SkillPanels.Add(new SkillPanel("1_DashSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.DASH));
        m_SkillPanels.Add(new SkillPanel("2_DiveSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.SMASH));
        m_SkillPanels.Add(new SkillPanel("3_KiteSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.KITE));
        m_SkillPanels.Add(new SkillPanel("7_MagnetSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.MAGNET));
        m_SkillPanels.Add(new SkillPanel("8_BonusSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.BONUSMODE));
        m_SkillPanels.Add(new SkillPanel("6_EnergyDrinkSkillEntry", m_SkillSlidePanel.gameObject, UpgradeTypes.ENERGYDRINK));

        m_SelectedSkillPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_UpgradePanel, "SelectedSkillPanel");
        m_SelectedSkillDescriptionLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SelectedSkillDescriptionLabel", m_SelectedSkillPanel);
        m_SelectedSkillNameLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SelectedSkillNameLabel", m_SelectedSkillPanel);
        m_SelectedSkillPriceLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SelectedSkillPriceLabel", m_SelectedSkillPanel);
        m_SelectedSkillStatsLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SelectedSkillStatsLabel", m_SelectedSkillPanel);
        m_SelectedSkillPriceCurrencyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SelectedSkillPriceCurrencyLabel", m_SelectedSkillPanel);
        m_SelectedSkillArtTexture = NGUI_Utility.FindWidgetIncludeInactive<UITexture>("SelectedSkillArtTexture", m_SelectedSkillPanel);

        m_UpgradeButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("UpgradeButton", m_UpgradePanel);
        m_UpgradeButtonBackground = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_UpgradeButton.gameObject);
        m_UpgradeButtonForeground = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Foreground", m_UpgradeButton.gameObject);

        m_AchievementPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_BackgroundPanel, "AchievementUnlockedPanel");
        m_AchievementDescriptionLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("AchievementDescriptionLabel", m_AchievementPanel);
        m_AchievementRewardLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("AchievementRewardLabel", m_AchievementPanel);

        // Hides the menu until Show activates it; Update does not run while the object is
        // inactive.
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Escape closes the menu the same way as the exit button; Hide does not use its sender.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Hide(null);
		}

        // Moves the displayed count toward the goal by speed times frame time, truncated to int.
        // Example: showing 500 with goal 300, speed 200 and a 0.016 s frame, MoveTowards gives
        // 496.8 and the label shows 496; the count keeps stepping until it equals 300.
        if (m_GoalMoney != m_CurrentMoney)
        {
            m_CurrentMoney = (int)Mathf.MoveTowards(m_CurrentMoney, m_GoalMoney, m_MoneyCountingSpeed * Time.deltaTime);
            m_CurrentMoneyLabel.text = m_CurrentMoney.ToString();
        }
		UpdateScaleWildth ();
	}
    
	/// <summary>
	/// Stretches only the x scale, setting it to the reference ratio divided by the screen's
	/// height-to-width ratio. Example: on 1280×720 the ratio is 720/1280 = 0.5625, so x = 1.4257812
	/// / 0.5625 ≈ 2.535; a screen ratio equal to m_fReferenceRatio gives a scale of 1.
	/// </summary>
	void UpdateScaleWildth()
	{
		float fHeight = Screen.height;    
		float fWidth = Screen.width;                                                 
		float fAspect = fHeight / fWidth;                                                
		Vector3 temp = m_Panel.transform.localScale;                                   
		temp.x = m_fReferenceRatio / fAspect;   
		m_Panel.transform.localScale = temp;
	}

    /// <summary>
    /// Activating first lets Update run, and the money display and goal both start at the saved
    /// balance. SetupSkills must run before SelectSkillPanel because the detail area copies its
    /// text and colors from the panels SetupSkills fills.
    /// </summary>
    public void Show(bool a_FromMainMenu)
    {
        gameObject.SetActive(true);
        m_FromMainMenu = a_FromMainMenu;
        m_CurrentMoney = SavedStuff.Instance.AvailableMoney;
        m_CurrentMoneyLabel.text = m_CurrentMoney.ToString();
		m_GoalMoney = m_CurrentMoney;

        SetupSkills();

        SelectSkillPanel(m_SkillPanels[0]);

        m_BackgroundPanel.SetActive(true);
    }

    /// <summary>
    /// Returns to the HUD when the menu was opened from the main menu, otherwise to the end screen,
    /// then hides itself. The sender may be null when Update calls this.
    /// </summary>
    public void Hide(GameObject a_Sender)
    {
        if (m_FromMainMenu)
        {
            NGUI_InGameHud.Instance.Show();
        }
        else
        {
            NGUI_EndScreen.Instance.Show();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once per enum name and casts the index to UpgradeTypes, so it expects one panel per
    /// enum value at the matching index. A null next upgrade marks the skill as maxed. Otherwise
    /// the saved money, not the animated counter, decides between UPGRADABLE and LOCKED.
    /// </summary>
    private void SetupSkills()
    {
		for (int i = 0; i < Enum.GetNames(typeof(UpgradeTypes)).Length; i++)
		{
            Upgrade nextUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade((UpgradeTypes)i);
			int skillLevel = SavedStuff.Instance.GetActiveIndex((UpgradeTypes)i);

            if (nextUpgrade == null)
            {
                SetSkillPanelState(m_SkillPanels[i], SkillPanelState.MAXED_OUT, nextUpgrade, skillLevel);
            }
            else
            {
                bool canAfford = nextUpgrade.Cost <= SavedStuff.Instance.AvailableMoney;
                SetSkillPanelState(m_SkillPanels[i], canAfford ? SkillPanelState.UPGRADABLE : SkillPanelState.LOCKED, nextUpgrade, skillLevel);
            }
        }
    }

    /// <summary>
    /// Button callback for a panel's frame. The SkillPanel comes back from the user data its
    /// constructor stored on that button.
    /// </summary>
    public void SkillSelected(GameObject a_Sender)
    {
        UnselectPreviousSkillPanel();
        SelectSkillPanel(NGUI_Utility.GetUserData(a_Sender) as SkillPanel);
    }

    /// <summary>
    /// Fills the detail area from the panel's current labels and state, so SetupSkills must have
    /// set up the panel first.
    /// </summary>
    private void SelectSkillPanel(SkillPanel a_SkillPanel)
    {
        m_SelectedPanel = a_SkillPanel;

        m_SelectedSkillDescriptionLabel.text = GetSkillDescription(m_SelectedPanel.m_SkillType);
        m_SelectedSkillNameLabel.text = m_SelectedPanel.m_SkillNameLabel.text;
        m_SelectedSkillPriceLabel.text = m_SelectedPanel.m_SkillPriceLabel.text;
        m_SelectedSkillStatsLabel.text = GetSkillStats(m_SelectedPanel.m_SkillType);

        SetSelectedSkillArt(m_SelectedPanel.m_SkillType);

        // The price text is parsed back to choose the layout. A maxed panel shows "Fully
        // upgraded", so the parse fails, priceValue stays 0, the label shrinks to 40 and the
        // currency label is hidden. A numeric price such as "250" gives scale 70 with the currency
        // shown.
        int priceValue = 0;
        int.TryParse(m_SelectedSkillPriceLabel.text, out priceValue);
        
        if (priceValue <= 0)
        {
            m_SelectedSkillPriceLabel.color = m_SelectedPanel.m_SkillPriceLabel.color;
            m_SelectedSkillPriceCurrencyLabel.enabled = false;
            m_SelectedSkillPriceLabel.transform.localScale = new Vector3(40, 40, 1);
        }
        else
        {
            m_SelectedSkillPriceLabel.color = m_SelectedPanel.m_SkillPriceLabel.color;
            m_SelectedSkillPriceCurrencyLabel.color = m_SelectedPanel.m_SkillPriceCurrencyLabel.color;
            m_SelectedSkillPriceCurrencyLabel.enabled = true;
            m_SelectedSkillPriceLabel.transform.localScale = new Vector3(70, 70, 1);
        }
        
        // Only UPGRADABLE panels get a lit button; other panels get a dim grey foreground.
        m_UpgradeButtonBackground.enabled = m_SelectedPanel.m_PanelState == SkillPanelState.UPGRADABLE;
        m_UpgradeButtonForeground.color = m_SelectedPanel.m_PanelState == SkillPanelState.UPGRADABLE ? Color.white : new Color(0.1f, 0.1f, 0.1f, 0.3f);

        // Callbacks are cleared on every selection, so BuyUpgrade is never registered twice and is
        // removed for LOCKED or MAXED_OUT panels, where clicks then do nothing. Sound and scale
        // feedback follow the same rule.
        m_UpgradeButton.ClearCallbacks();
        if (m_SelectedPanel.m_PanelState == SkillPanelState.UPGRADABLE)
        {
            m_UpgradeButton.AddCallback(BuyUpgrade);
        }
        m_UpgradeButton.GetComponent<UIButtonSound>().enabled = m_SelectedPanel.m_PanelState == SkillPanelState.UPGRADABLE;
        m_UpgradeButton.GetComponent<UIButtonScale>().enabled = m_SelectedPanel.m_PanelState == SkillPanelState.UPGRADABLE;
    }

    /// <summary>
    /// Resets the highlight colors of the panel being left. It needs m_SelectedPanel to be set,
    /// which Show does.
    /// </summary>
    private void UnselectPreviousSkillPanel()
    {
        m_SelectedPanel.m_BackgroundSprite.color = Color.white;
        m_SelectedPanel.m_FrameSprite.color = Color.white;
    }

    /// <summary>
    /// Sets the three status sprites, the level and price labels and their colors for one state,
    /// then records the state for SelectSkillPanel and the upgrade button. a_NextUpgrade is read
    /// only in the UPGRADABLE and LOCKED branches, so it may be null for MAXED_OUT.
    /// </summary>
    private void SetSkillPanelState(SkillPanel a_SkillPanel, SkillPanelState a_State, Upgrade a_NextUpgrade, int a_SkillLevel)
    {
        if (a_State == SkillPanelState.UPGRADABLE)
        {
            a_SkillPanel.m_SkillPriceLabel.text = a_NextUpgrade.Cost.ToString();
            a_SkillPanel.m_SkillPriceLabel.color = Color.green;
            a_SkillPanel.m_LockedSprite.gameObject.SetActive(false);
            a_SkillPanel.m_UpgradeableSprite.gameObject.SetActive(true);
            a_SkillPanel.m_MaxedOutSprite.gameObject.SetActive(false);
            // The level gets a leading zero, so level 3 shows "03".
            a_SkillPanel.m_SkillLevelLabel.text = "0" + a_SkillLevel.ToString();
            a_SkillPanel.m_SkillPriceCurrencyLabel.gameObject.SetActive(true);
            a_SkillPanel.m_SkillPriceCurrencyLabel.color = Color.green;
        }
        else if (a_State == SkillPanelState.LOCKED)
        {
            a_SkillPanel.m_SkillPriceLabel.text = a_NextUpgrade.Cost.ToString();
            a_SkillPanel.m_SkillPriceLabel.color = Color.red;
            a_SkillPanel.m_LockedSprite.gameObject.SetActive(true);
            a_SkillPanel.m_UpgradeableSprite.gameObject.SetActive(false);
            a_SkillPanel.m_MaxedOutSprite.gameObject.SetActive(false);
            a_SkillPanel.m_SkillLevelLabel.text = "0" + a_SkillLevel.ToString();
            a_SkillPanel.m_SkillPriceCurrencyLabel.gameObject.SetActive(true);
            a_SkillPanel.m_SkillPriceCurrencyLabel.color = Color.red;
        }
        else if (a_State == SkillPanelState.MAXED_OUT)
        {
            a_SkillPanel.m_LockedSprite.gameObject.SetActive(false);
            a_SkillPanel.m_UpgradeableSprite.gameObject.SetActive(false);
            a_SkillPanel.m_MaxedOutSprite.gameObject.SetActive(true);
            a_SkillPanel.m_SkillLevelLabel.text = "MAX";
            a_SkillPanel.m_SkillPriceLabel.color = Color.green;
            // The maxed layout recenters and shrinks the price label so it holds text instead of a
            // number.
            a_SkillPanel.m_SkillPriceLabel.pivot = UIWidget.Pivot.Center;
            a_SkillPanel.m_SkillPriceLabel.transform.localScale = new Vector3(32, 32, 1);
            a_SkillPanel.m_SkillPriceLabel.text = "Fully upgraded";
            a_SkillPanel.m_SkillPriceCurrencyLabel.gameObject.SetActive(false);
        }

        a_SkillPanel.m_PanelState = a_State;
    }

    /// <summary>
    /// Returns the fixed help text for each skill; any other type gives an empty string.
    /// </summary>
    private string GetSkillDescription(UpgradeTypes a_SkillType)
    {
        switch (a_SkillType)
        {
            case UpgradeTypes.DASH:
                return "Tap to speed up for a short amount of time. During Dash, you can also destroy objects. Use it to distance Cops. Beware, Dash consumes Energy.";
            case UpgradeTypes.KITE:
                return "With the kite you can reach higher heights. Swipe up after a Double Jump.";
            case UpgradeTypes.SMASH:
                return "Swipe Down to Cancel a Jump or a Kite flight. You can also destroy objects with the right aiming.";
            case UpgradeTypes.ENERGYDRINK:
                return "Restores some of your Energy.";
            case UpgradeTypes.MAGNET:
                return "Turns you into a money-magnet attracting nearby rupex.";
            case UpgradeTypes.BONUSMODE:
                return "For a period of time you will be in rupex heaven. Take all the money you can.";
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds an NGUI color-coded stat line for the next upgrade level, followed in blue by the
    /// change from the player's current stats. When there is no next upgrade, or it is not the
    /// expected type, the result stays empty.
    /// </summary>
    private string GetSkillStats(UpgradeTypes a_SkillType)
    {
        string description = string.Empty;
        switch (a_SkillType)
        {
            case UpgradeTypes.DASH:
                DashUpgrade dashUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as DashUpgrade;
                if (dashUpgrade != null)
                {
                    // Example: a next reduction of 0.3 against a current 0.2 shows "Evade police:
                    // 30% (+10%)"; the difference appears only when the current value is above
                    // zero.
                    description = "[000000]Evade police: " + Mathf.RoundToInt(dashUpgrade.DangerTimeReductionInPercent * 100.0f) + "%";
                    if (Game.Instance.PlayerStats.DashDangerTimeReduction > 0.0f)
                    {
                        description += " [0000FF](+" + Mathf.RoundToInt((dashUpgrade.DangerTimeReductionInPercent - Game.Instance.PlayerStats.DashDangerTimeReduction) * 100.0f) + "%)";
                    }

					// The cost difference has no forced sign, so a next cost of 8 against a
					// current 10 shows "(-2%)".
					description += "\n[000000]Energy cost: " + Mathf.RoundToInt(dashUpgrade.EnergyCostForOneDash) + "%";
					if (Game.Instance.PlayerStats.DashCost > 0.0f)
					{
						description += " [0000FF](" + Mathf.RoundToInt((dashUpgrade.EnergyCostForOneDash - Game.Instance.PlayerStats.DashCost)) + "%)";
					}
                }
                break;
            case UpgradeTypes.KITE:
                KiteUpgrade kiteUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as KiteUpgrade;
                if (kiteUpgrade != null)
                {
                    description = "Gravity: " + Mathf.RoundToInt(kiteUpgrade.GravityReductionInPercent * 100.0f) + "% ";
                    // This difference is current minus next, shown after a minus sign: a current
                    // 0.8 and a next 0.6 give "(-20%)".
                    description += "[0000FF](-" + Mathf.RoundToInt((Game.Instance.PlayerStats.KiteGravity - kiteUpgrade.GravityReductionInPercent) * 100.0f) + "%)";
                }
                break;
            case UpgradeTypes.SMASH:
                PowerSmashUpgrade smashUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as PowerSmashUpgrade;
                if (smashUpgrade != null)
                {
                    // Radius values are printed unrounded, and so is their difference.
                    description = "Extra piledrive radius: " + smashUpgrade.Radius + "M";
                    description += " [0000FF](+" + (smashUpgrade.Radius - Game.Instance.PlayerStats.SmashRadius).ToString() + "M)";
                }
                break;
            case UpgradeTypes.MAGNET:
                MagnetUpgrade magnetUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as MagnetUpgrade;
                if (magnetUpgrade != null)
                {
                    description = "Magnet radius: " + magnetUpgrade.Radius + "M  " +
                        "[0000FF](+" + (magnetUpgrade.Radius - Game.Instance.PlayerStats.MagnetRadius).ToString() + "M)" + "\n" +
                        "[000000]Magnet time: " + magnetUpgrade.MagnetTime + " sec " +
                        "[0000FF](+" + (magnetUpgrade.MagnetTime - Game.Instance.PlayerStats.MagnetTime).ToString() + "sec)";
                }
                break;
            case UpgradeTypes.ENERGYDRINK:
                EnergyDrinkUpgrade energyDrinkUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as EnergyDrinkUpgrade;
                if (energyDrinkUpgrade != null)
                {
                    // The first value is printed without rounding while the difference is rounded:
                    // a next 0.25 against a current 0.2 shows "25% (+5%)".
                    description = "     Energy replenished: " + energyDrinkUpgrade.EnergyReplenished * 100.0f + "%";
                    description += " [0000FF](+" + Mathf.RoundToInt(energyDrinkUpgrade.EnergyReplenished * 100.0f - Game.Instance.PlayerStats.EnergyPercentBackFromDrinking * 100.0f).ToString() + "%)";
                }
                break;
            case UpgradeTypes.BONUSMODE:
                BonusUpgrade bonusUpgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(a_SkillType) as BonusUpgrade;
                if (bonusUpgrade != null)
                {
                    // The first bonus time figure is rounded, while the difference uses the raw
                    // values.
                    description = "                Bonus time:" + "\n" + " " + Mathf.RoundToInt(bonusUpgrade.BonusTime) + " sec";
                    description += " [0000FF](+" + (bonusUpgrade.BonusTime - Game.Instance.PlayerStats.BonusTime).ToString() + "sec)";
                }
                break;
        }
        return description;
    }
    
    /// <summary>
    /// Does nothing when the skill has no next level or TryBuy returns false. On success the new
    /// saved balance becomes the counter's goal, and the speed equals the gap: 500 shown and 300
    /// saved gives 200 per second. SetupSkills then refreshes every panel because affordability may
    /// have changed, and reselecting the same panel refreshes the detail area and the button.
    /// </summary>
    private void BuyUpgrade(GameObject a_Sender)
    {
        Upgrade upgrade = Game.Instance.AvailableUpgrades.GetNextUpgrade(m_SelectedPanel.m_SkillType);

        if (upgrade != null)
        {
            if (upgrade.TryBuy())
            {
                m_GoalMoney = SavedStuff.Instance.AvailableMoney;
				m_MoneyCountingSpeed = m_GoalMoney < m_CurrentMoney ? m_CurrentMoney - m_GoalMoney : m_GoalMoney - m_CurrentMoney;
				SetupSkills();
                SelectSkillPanel(m_SelectedPanel);
            }
        }
    }

    /// <summary>
    /// Types without a case keep the previous art.
    /// </summary>
    private void SetSelectedSkillArt(UpgradeTypes a_SkillType)
    {
        switch (a_SkillType)
        {
            case UpgradeTypes.DASH:
                m_SelectedSkillArtTexture.mainTexture = DashTexture;
                break;
            case UpgradeTypes.KITE:
                m_SelectedSkillArtTexture.mainTexture = KiteTexture;
                break;
            case UpgradeTypes.SMASH:
                m_SelectedSkillArtTexture.mainTexture = PileDriveTexture;
                break;
            case UpgradeTypes.MAGNET:
                m_SelectedSkillArtTexture.mainTexture = MagnetTexture;
                break;
            case UpgradeTypes.ENERGYDRINK:
                m_SelectedSkillArtTexture.mainTexture = EnergyDrinkTexture;
                break;
            case UpgradeTypes.BONUSMODE:
                m_SelectedSkillArtTexture.mainTexture = BonusModeTexture;
                break;
        }
    }

    /// <summary>
    /// Holds the widgets of one skill entry and its current state; the menu reads and writes its
    /// fields directly.
    /// </summary>
    private class SkillPanel
    {
        private GameObject m_Root;
        
        public SkillPanelState m_PanelState;

        public UISprite m_BackgroundSprite;
        public UISprite m_FrameSprite;
        public UISprite m_UpgradeableSprite;
        public UISprite m_LockedSprite;
        public UISprite m_MaxedOutSprite;
        public UILabel m_SkillLevelLabel;
        public UILabel m_SkillPriceLabel;
        public UILabel m_SkillNameLabel;
        public UILabel m_SkillPriceCurrencyLabel;
        public UpgradeTypes m_SkillType;

        private UIButtonComponent m_SkillSelectButton;

        /// <summary>
        /// Looks up every widget under the entry named a_RootName. The select button sits on the
        /// same SkillFrameSprite object as the frame sprite. It is wired to the menu's
        /// SkillSelected and given this panel as user data so the click handler can get the panel
        /// back. NGUI_UpgradeMenu.Instance must already be set.
        /// </summary>
        public SkillPanel(string a_RootName, GameObject a_Parent, UpgradeTypes a_SkillType)
        {
            m_SkillType = a_SkillType;

            m_Root = NGUI_Utility.FindChildObjectIncludeInactive(a_Parent, a_RootName);
            m_BackgroundSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("BackgroundSprite", m_Root);
            m_FrameSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("SkillFrameSprite", m_Root);
            m_UpgradeableSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("SkillUpgradableSprite", m_Root);
            m_LockedSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("SkillLockedSprite", m_Root);
            m_MaxedOutSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("SkillMaxedOutSprite", m_Root);
            m_SkillLevelLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SkillLevelLabel", m_Root);
            m_SkillPriceLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SkillPriceLabel", m_Root);
            m_SkillNameLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SkillNameLabel", m_Root);
            m_SkillPriceCurrencyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("SkillPriceCurrencyLabel", m_Root);

            m_SkillSelectButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("SkillFrameSprite", m_Root);
            m_SkillSelectButton.AddCallback(NGUI_UpgradeMenu.Instance.SkillSelected);
            NGUI_Utility.SetUserData(m_SkillSelectButton.gameObject, this);
        }
    }

    /// <summary>
    /// UPGRADABLE means a next level exists and is affordable, LOCKED means it exists but costs
    /// more than the saved money, and MAXED_OUT means there is no next level.
    /// </summary>
    private enum SkillPanelState
    {
        UPGRADABLE,
        LOCKED,
        MAXED_OUT
    }

    /// <summary>
    /// Called by name when a tweener finishes. Advances to the next notice, puts the panel back at
    /// its starting position and replays its tweens.
    /// </summary>
    private void TweenNextAchievement()
    {
        m_CurrentAchievementIndex++;
        m_AchievementPanel.transform.localPosition = new Vector3(-571, 1360, -2);
        m_AchievementDescriptionLabel.text = m_CurrentAchievements[m_CurrentAchievementIndex].Description;
        m_AchievementRewardLabel.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        m_AchievementRewardLabel.text = m_CurrentAchievements[m_CurrentAchievementIndex].Reward + " rx";

        UITweener[] tweeners = m_AchievementPanel.GetComponents<UITweener>();

        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Reset();
            tweeners[i].Play(true);
            tweeners[i].eventReceiver = null;
            tweeners[i].callWhenFinished = string.Empty;

            // The chain continues while another entry remains: with three entries, at index 1 the
            // check 3 > 2 re-arms it, and at index 2 the check 3 > 3 ends it.
            if (tweeners[i].delay > 0 && m_CurrentAchievements.Count > m_CurrentAchievementIndex + 1)
            {
                tweeners[i].eventReceiver = gameObject;
                tweeners[i].callWhenFinished = "TweenNextAchievement";
            }
        }

        m_AchievementRewardLabel.gameObject.GetComponent<UITweener>().Reset();
        m_AchievementRewardLabel.gameObject.GetComponent<UITweener>().Play(true);
    }
}
