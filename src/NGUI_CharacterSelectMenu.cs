/*
 * Runs a character-select screen that pairs a row of character buttons with a presentation panel
 * for each character, and lets the player make an unlocked character the active avatar or bail a
 * locked one out. Start looks up the widgets and hides the screen; Show reads saved money, unlock
 * and criteria lists and the active avatar index, then colours every button. Clicking a button
 * swaps the visible presentation, and for a locked character it fills the bail panel from its
 * objective template. Update counts the money label toward the saved balance, flashes the newly
 * chosen button and rescales the panel for the screen aspect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class NGUI_CharacterSelectMenu : MonoBehaviour
{
    //******************************************************************************
    //		Singleton trickery
    //******************************************************************************
    static protected NGUI_CharacterSelectMenu m_Instance = null;
    /// <summary>
    /// Awake stores whichever instance woke last, so a second copy in the scene replaces the first
    /// as Instance.
    /// </summary>
    static public NGUI_CharacterSelectMenu Instance { get { return m_Instance; } }
    void Awake() { m_Instance = this; }

    //******************************************************************************
    //		GUI Elements
    //******************************************************************************
    private UIRoot m_Root;
    private UIButtonComponent m_ExitButton;
    private UIButtonComponent m_BailOutButton;    
    private UILabel m_CurrentMoneyLabel;
    private UILabel m_ConditionsLabel;
    private UILabel m_BailOutCostLabel;
    private GameObject m_JailShit;
    private GameObject m_CharacterButtonsPanel;
    private GameObject m_CharacterInformationPanel;
    /// <summary>
    /// Money figure the label shows this frame; Update moves it toward m_GoalMoney.
    /// </summary>
    private int m_CurrentMoney;
    private int m_GoalMoney;
    /// <summary>
    /// Index of the avatar actually in use, saved through SavedStuff; only unlocked characters can
    /// become this.
    /// </summary>
    private int m_CurrentSelectedCharacter;
    /// <summary>
    /// Index of the button whose presentation is on screen; a locked character can be shown here
    /// without becoming the selected one.
    /// </summary>
    private int m_ActiveButtonIndex;
    private UISprite m_RedBox;
    /// <summary>
    /// Seconds left of the colour flash on the selected button; Update only flashes while this is
    /// above zero.
    /// </summary>
    private float m_FlashTime;
    private GameObject m_BackgroundPanel;
    public AudioClip SelectCharacterSound;
    /// <summary>
    /// Tween from the last bail-out; ActivatePresentation reuses it to put the bars back when
    /// another locked character is shown.
    /// </summary>
    private rd_TweenPosition barTween;
    
    public GameObject m_Panel;
    public float m_fReferenceRatio = 1.42578125f;

    //******************************************************************************
    //		Buttons
    //******************************************************************************
    private List<GameObject> m_CharacterButtons = new List<GameObject>(System.Enum.GetNames(typeof(PlayerAvataretards)).Length);
    private List<GameObject> m_CharacterPresentations = new List<GameObject>(System.Enum.GetNames(typeof(PlayerAvataretards)).Length);
   
    //******************************************************************************
    //		Setup
    //******************************************************************************

    void Start()
    {
        // Main menu object
        m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_CharacterSelectMenu");
        m_BackgroundPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "BackgroundPanel");
        // Main gui elements
        m_CurrentMoneyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("OwnedRupexLabel", m_BackgroundPanel);
        m_JailShit = NGUI_Utility.FindChildObjectIncludeInactive(m_BackgroundPanel, "JailedPanel");
        m_RedBox = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("RedBox", m_JailShit);

        m_CharacterButtonsPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_BackgroundPanel, "Buttons");
        m_CharacterInformationPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_BackgroundPanel, "CharacterInformations");

        m_ExitButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ExitButton", m_BackgroundPanel);
        m_ExitButton.AddCallback(Hide);
        // The screen starts hidden, and Update only runs once Show reactivates it.
        gameObject.SetActive(false);

        m_ConditionsLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("ConditionLabel", m_JailShit);
        m_BailOutCostLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("BailOutPriceLabel", m_JailShit);
        m_BailOutButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("BailOutButton", m_JailShit);
        // Show player characters
        m_CharacterButtons.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterButtonsPanel, "HunnyButton"));
        m_CharacterPresentations.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterInformationPanel, "Hunny"));

        m_CharacterButtons.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterButtonsPanel, "LaliButton"));
        m_CharacterPresentations.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterInformationPanel, "Lali"));

        m_CharacterButtons.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterButtonsPanel, "ZafarButton"));
        m_CharacterPresentations.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterInformationPanel, "Zafar"));

        m_CharacterButtons.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterButtonsPanel, "ChoochaButton"));
        m_CharacterPresentations.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterInformationPanel, "Choocha"));

        m_CharacterButtons.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterButtonsPanel, "BholiButton"));
        m_CharacterPresentations.Add(NGUI_Utility.FindChildObjectIncludeInactive(m_CharacterInformationPanel, "Bholi"));

        for (int i = 0; i < m_CharacterPresentations.Count; i++)
        {
            m_CharacterPresentations[i].SetActive(false);
        }
    }


    //******************************************************************************
    //		Show
    //******************************************************************************

    public void Show()
    {
        m_FlashTime = 0;
        gameObject.SetActive(true);
        m_CurrentMoney = SavedStuff.Instance.AvailableMoney;
        m_CurrentMoneyLabel.text = m_CurrentMoney.ToString() + " RX";
        // m_CurrentMoney was just set to the saved balance, so UpdateMoney gives a counting speed
        // of zero and the label does not count on opening.
        UpdateMoney();
        m_CriteriasMet = SavedStuff.Instance.GetCriteriasMetList();
        m_Unlocked = SavedStuff.Instance.GetUnlockedCharacters();
        m_CurrentSelectedCharacter = SavedStuff.Instance.GetActiveAvatarIndex();
        SetupButtonGraphics(m_CurrentSelectedCharacter);
    }

    private void SetupButtonGraphics(int activeChar)
    {
        m_ActiveButtonIndex = activeChar;
        for (int i = 0; i < System.Enum.GetNames(typeof(PlayerAvataretards)).Length; i++)
        {
            // Callbacks are cleared first so that repeated Show calls leave each button with a
            // single ClickCharacterButton callback carrying its own index.
            m_CharacterButtons[i].GetComponent<UIButtonComponent>().ClearCallbacks();
            m_CharacterButtons[i].GetComponent<UIButtonComponent>().AddCallback(ClickCharacterButton, i);

            UISprite background = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_CharacterButtons[i]);
            UISprite personBehind = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Bars", m_CharacterButtons[i]);
            UISprite frame = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Frame", m_CharacterButtons[i]);

            // The "Bars" sprite on a button is visible only while that character is locked.
            if (m_Unlocked[i].GetAsBool())
            {
                personBehind.enabled = false;
            }
            else
            {
                personBehind.enabled = true;
            }
            if (i == activeChar)
            {
                frame.color = Color.white;
                background.color = Color.green;
                ActivatePresentation(i);
            }
            else
            {
                DeactivatePresentation(i);
                frame.color = Color.black;
                // Other buttons get a yellow background when their criteria are met and red
                // otherwise; the active one is green with a white frame.
                if (m_CriteriasMet[i].GetAsBool())
                {
                    background.color = Color.yellow;
                }
                else
                {
                    background.color = Color.red;
                }
            }
        }
    }

    //******************************************************************************
    //		Character Selection
    //******************************************************************************
    private void ClickCharacterButton(int index)
    {
        // Clicking the button already on display does nothing, so its presentation is not
        // replayed.
        if (index == m_ActiveButtonIndex) return;

        UISprite frame = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Frame", m_CharacterButtons[m_ActiveButtonIndex]);
        frame.color = Color.black;
        DeactivatePresentation(m_ActiveButtonIndex);
        // Tweens are looked up on inactive children too, and destroyed so that no tween is left on
        // the hidden presentation before the new one starts its own.
        rd_UITweener[] tweens = m_CharacterPresentations[m_ActiveButtonIndex].gameObject.GetComponentsInChildren<rd_UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            Destroy(tweens[i]);
        }
        m_ActiveButtonIndex = index;
        ActivatePresentation(m_ActiveButtonIndex, true);
        frame = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Frame", m_CharacterButtons[m_ActiveButtonIndex]);
        frame.color = Color.white;
        // Viewing a locked character stops here; it only becomes the active avatar once it is
        // unlocked and is not already selected.
        if (m_Unlocked[m_ActiveButtonIndex].GetAsBool() && (m_CurrentSelectedCharacter != index))
        {
            MakeCharacterActive(m_ActiveButtonIndex);
        }
    }

    private void DeactivatePresentation(int index)
    {
        m_CharacterPresentations[index].SetActive(false);
    }

    private void ActivatePresentation(int index, bool aSelected = false)
    {
        if (aSelected)
        {
            const float distance = -600f;
            UISprite img = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("PictureOfCharacter", m_CharacterPresentations[index]);
            Vector3 from = img.cachedTransform.position;
            // Slides the portrait in over 0.25 seconds from 600 units left of its current world
            // position to 70 units right of it, or 5 units right for index 2. The end point is
            // offset from the start, so each new slide begins from wherever the portrait sits.
            rd_TweenPosition.Begin(img.gameObject, 0.25f, from + new Vector3(distance, 0, 0), from + new Vector3(index == 2 ? 5 : 70, 0, 0), rd_UITweener.TweenMethod.Spring);
        }
        m_CharacterPresentations[index].SetActive(true);
        if (!m_Unlocked[index].GetAsBool())
        {
            NGUI_Utility.FindChildObjectIncludeInactive(m_JailShit, "BailOutPanel").SetActive(true);
            m_ConditionsLabel.enabled = true;
            // Template names are "Unlock" followed by the index, for example "Unlock3" for index
            // 3.
            string objectiveName = "Unlock" + index.ToString();
            int bailPrice = Game.Instance.Player.GetAvatars()[index].PriceToUnlock;
            m_BailOutCostLabel.text = "Bail: " + bailPrice.ToString() + " RX";
            ObjectiveTemplate ot = AchievementTemplateLoader.GetTemplate(objectiveName);
            // Only step 0 of the goal is used as the target shown in the text and progress count.
            int goal = ot.Goal.GetGoalForStep(0);
            if (ot.Goal is ObjectivePileDriveObjectGoal)
            {
                m_ConditionsLabel.text = "Piledrive " + goal + " objects";
            }
            else if (ot.Goal is ObjectiveEvadeGoal)
            {
                m_ConditionsLabel.text = "Avoid " + goal + " cops";
            }
            else if (ot.Goal is ObjectiveUseGoal)
            {
                m_ConditionsLabel.text = "Drink " + goal + " energy drinks";
            }
            else if (ot.Goal is ObjectiveRunGoal)
            {
                m_ConditionsLabel.text = "Run " + goal + " meters";
            }
            // Unmet criteria show progress such as " (120 / 500)"; met criteria add " COMPLETED!".
            if (!m_CriteriasMet[index].GetAsBool())
            {
                m_ConditionsLabel.text += " (" + ot.Goal.CurrentValue + " / " + goal + ")";
            }
            else
            {
                m_ConditionsLabel.text += " COMPLETED!";
            }
            m_JailShit.SetActive(true);

            // After an earlier bail-out the bars are lifted, so setting the tween's end to its
            // start and playing it backwards puts them back over the next locked character.
            if (barTween)
            {
                barTween.to = barTween.from;
                barTween.Play(false);
            }

            // Bail needs both the met criteria and enough money, compared against the balance the
            // counter moves to.
            bool canBailOut = m_CriteriasMet[index].GetAsBool() && (bailPrice <= m_GoalMoney);

            m_BailOutButton.gameObject.SetActive(canBailOut);
            if (canBailOut)
            {
                m_BailOutButton.ClearCallbacks();
                m_BailOutButton.AddCallback(UnlockCharacter, index);
            }

            // The red box covers the panel only while the unlock criteria are still unmet.
            m_RedBox.enabled = !m_CriteriasMet[index].GetAsBool();

            m_BailOutCostLabel.color = canBailOut ? Color.green : Color.red;
            m_ConditionsLabel.color = (m_CriteriasMet[index].GetAsBool()) ? Color.green : Color.red;
        }
        else
        {
            m_JailShit.SetActive(false);
        }
    }

    private void UnlockCharacter(int index)
    {
        NGUI_Utility.FindChildObjectIncludeInactive(m_JailShit, "BailOutPanel").SetActive(false);
        // Lifts the bars 1200 units upward over two seconds; the tween is kept in barTween so
        // later locked characters can put them back.
        barTween = rd_TweenPosition.Begin(NGUI_Utility.FindChildObjectIncludeInactive(m_JailShit, "Bars"), 2.0f, new Vector3(-35, 0, 0), new Vector3(-35, 1200, 0), rd_UITweener.TweenMethod.Spring);

        UISprite personBehind = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Bars", m_CharacterButtons[index]);
        personBehind.enabled = false;

        // Money is re-read right after the saved unlock so that UpdateMoney takes the balance left
        // after the bail price.
        SavedStuff.Instance.UnlockCharacterByBail(Game.Instance.Player.Avatars[index]);
        // Example: the label shows 5000 and the saved balance drops to 3000; the speed becomes
        // 2000 per second, so the label counts down over about one second.
        UpdateMoney();
        MakeCharacterActive(index);
    }


    //******************************************************************************
    //		Update
    //******************************************************************************
    List<SavedIntEntry> m_CriteriasMet;
    List<SavedIntEntry> m_Unlocked;
    private float m_CountingSpeed;

    void Update()
    {
        // Escape passes a null sender, the same way the exit button's callback reaches Hide.
        if (Input.GetKeyUp(KeyCode.Escape)) Hide(null);

        if (m_GoalMoney != m_CurrentMoney)
        {
            // The result is cast to int each frame, so any fractional step is dropped from the
            // shown figure.
            m_CurrentMoney = (int)Mathf.MoveTowards(m_CurrentMoney, m_GoalMoney, m_CountingSpeed * Time.deltaTime);
            m_CurrentMoneyLabel.text = m_CurrentMoney.ToString() + " RX";
        }
        if (m_FlashTime > 0)
        {
            m_FlashTime -= Time.deltaTime;
            // For 0.6 seconds after a selection the button gets a random colour each frame, then
            // settles on green when the time runs out.
            UISprite background = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_CharacterButtons[m_CurrentSelectedCharacter]);
            if (m_FlashTime <= 0)
            {
                background.color = Color.green;
            }
            else
            {
                background.color = Helper.GetRandomColor();
            }
        }
		
		// obey ratio
		UpdateScaleWildth();
	}
	
	// Check and Update ratio scale calculation.
	//called in Update
	private void UpdateScaleWildth()
	{
		float fAspect = (float)Screen.height / Screen.width; 
		// Only x is replaced; y and z keep whatever scale the panel already has.
		Vector3 vScale = m_Panel.transform.localScale;
		// Stretches the panel horizontally by the reference ratio over the screen's height/width.
		// Example: on a 1024x768 screen fAspect is 0.75, so x becomes 1.42578125 / 0.75, about 1.90. On
		// a screen whose height/width equals the reference ratio, x is 1.
		vScale.x = m_fReferenceRatio / fAspect;									
		m_Panel.transform.localScale = vScale;
	}
	

    private void UpdateMoney()
    {
        m_GoalMoney = SavedStuff.Instance.AvailableMoney;
        // The speed is the full gap between shown and saved money, so a balance drop finishes
        // counting in about one second whatever its size.
        m_CountingSpeed = m_CurrentMoney - m_GoalMoney;
    }

    private void MakeCharacterActive(int index)
    {
        // The previously selected button turns yellow, then the new one turns green before the
        // flash starts.
        UISprite background = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_CharacterButtons[m_CurrentSelectedCharacter]);
        background.color = Color.yellow;
        m_CurrentSelectedCharacter = index;
        background = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_CharacterButtons[m_CurrentSelectedCharacter]);
        background.color = Color.green;
        // The choice is saved and applied to the player at once, before the flash and sound.
        SavedStuff.Instance.SetActiveAvatarIndex(index);
        Game.Instance.Player.SetActiveAvatar(index);
        m_FlashTime = 0.6f;

        NGUITools.PlaySound(SelectCharacterSound);
    }


    //******************************************************************************
    //		Hide
    //******************************************************************************

    public void Hide(GameObject a_Sender)
    {
        // Takes a GameObject so it fits the exit button's callback; the sender is not used.
        gameObject.SetActive(false);
        NGUI_InGameHud.Instance.Show();
    }
}

internal class NGUI_CharacterSelection
{
    PlayerAvataretards m_Enum;
    UIButtonComponent m_BailoutButton;
    public NGUI_CharacterSelection(GameObject aRootObject)
    {
    }
}
