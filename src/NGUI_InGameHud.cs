/*
 * Runs the in-game NGUI overlay: the main-menu buttons, the run HUD (distance, score, combo,
 * energy, danger timer, skill icons, dash button), the tutorial panels, and the yes/no and
 * information dialogs. Start must run before any observer callback, because it registers with the
 * Game, Player and tutorial subjects and looks up every widget by name under the root; until then
 * the fields are null. Game and player events arrive through the explicit interface methods and
 * write straight into labels, sliders and tweens. The run button tweens the menu away, and when
 * the top panel's tween finishes, ActivateScorePanel swaps in the HUD; ShowMainMenu reverses this
 * through HideScorePanel. Distance and score are kept only as label text, which GameOver parses
 * back into numbers for the end screen.
 */
using System;
using LumenWorks.Framework.IO.Csv;
using UnityEngine;
using Random = UnityEngine.Random;

public class NGUI_InGameHud : MonoBehaviour, IGUIGameObserver, IGUIPlayerObserver, IObserver, IPlayerObserver, ITutorialPieceGUIObserver
{
	/// <summary>
	/// Found by name in Start. Deactivating its GameObject hides the whole HUD, which each menu
	/// button does before showing another menu.
	/// </summary>
	private UIRoot m_Root;

	private GameObject m_PausedPanel;
	private GameObject m_TopRightPanel;
	private GameObject m_DashButtonPanel;
	private GameObject m_LeftPanel;

	private GameObject m_DistancePanel;
	private GameObject m_RupexPanel;
	private GameObject m_ComboPanel;
	/// <summary>
	/// Together with m_RupexCounter, this label is the only place the run's distance is held;
	/// GameOver parses it back with int.Parse, so it must contain a plain integer.
	/// </summary>
	private UILabel m_DistanceCounter;
	private UILabel m_RupexCounter;
	private UILabel m_ComboCounter;
	private UIButtonComponent m_DashButton;
	private GameObject m_DangerTimePanel;
	private GameObject m_DangerTimeBarPanel_1;
	private GameObject m_DangerTimeBarPanel_2;
	/// <summary>
	/// The four danger bars always receive the same value, so whichever bar panel is active shows
	/// the current time.
	/// </summary>
	private UISlider m_DangerTimeBar_1_1;
	private UISlider m_DangerTimeBar_1_2;
	private UISlider m_DangerTimeBar_2_1;
	private UISlider m_DangerTimeBar_2_2;
	private GameObject m_SirenPanel_1;
	private GameObject m_SirenPanel_2;
	private GameObject m_EnergyPanel;
	private UISlider m_EnergyBar;
	private UIGrid m_SkillsGrid;
	private GameObject m_DashPanel;
	private GameObject m_PileDrivePanel;
	private UISprite m_DashActiveSprite;
	private UISprite m_DashInactiveSprite;
	private UISprite m_PileDriveActiveSprite;
	private UISprite m_PileDriveInactiveSprite;

	private UIButtonComponent m_RunButton;
	private UIButtonComponent m_ObjectivesButton;
	private UIButtonComponent m_UpgradeButton;
	private UIButtonComponent m_CharacterSelectionButton;
	private UIButtonComponent m_ShopButton;
	private UIButtonComponent m_OptionButton;
	private UIButtonComponent m_CloudLoadButton;
	private UIButtonComponent m_CloudSaveButton;
	private GameObject m_DialogPanel;
	private UIButtonComponent m_DialogYesButton;
	private UIButtonComponent m_DialogNoButton;
	private UILabel m_DialogLabel;
	private GameObject m_InformationPanel;
	private UIButtonComponent m_OkButton;
	private UILabel m_InformationLabel;

	private GameObject m_TopPanel;
	private GameObject m_RunPanel;
	private GameObject m_UpgradePanel;
	private GameObject m_ObjectivesPanel;
	private GameObject m_RightButtonsPanel;
	private GameObject m_LeftButtonsPanel;

	private GameObject m_IntroTutorial;
	private GameObject m_OutroTutorial;
	private GameObject m_JumpTutorial;
	private GameObject m_DoubleJumpTutorial;
	private GameObject m_StrafeTutorial;
	private GameObject m_PileDriveTutorial;
	private GameObject m_SlideTutorial;
	/// <summary>
	/// Holds the last tutorial shown. HideCurrentTutorial deactivates it but does not clear it, so
	/// a later unmatched ShowTutorial call reuses it.
	/// </summary>
	private GameObject m_CurrentTutorial;
	private GameObject m_DashTutorial;
	private GameObject m_KiteTutorial;

	/// <summary>
	/// Set in Awake, so the most recently awoken instance wins.
	/// </summary>
	private static NGUI_InGameHud m_Instance;
	/// <summary>
	/// When non-null, OnEnergyValueChanged tints the energy bar green instead of turning it white
	/// when full.
	/// </summary>
	private rd_TweenColor m_PingPongTween;

	private int m_CurrentFukPoints = 1;

	/// <summary>
	/// Chooses what Escape does in Update: true opens the quit dialog and false toggles pause.
	/// RunButtonClicked clears it and ShowMainMenu sets it again.
	/// </summary>
	private bool m_InMainMenu = true;
	/// <summary>
	/// Stored by DidSetNewHighScore and passed to the end screen by GameOver.
	/// </summary>
	private bool m_NewHighscoreSet;

	#region IGUIPlayerObserver Members

	void IGUIPlayerObserver.SetDistanceTravelled(int a_Distance)
	{
		m_DistanceCounter.text = a_Distance.ToString();
	}

	void IGUIPlayerObserver.SetRupexScore(int a_Score)
	{
		m_RupexCounter.text = a_Score.ToString();
	}

	/// <summary>
	/// A combo above 1 bounces the panel in and updates the label. Exactly 1 plays the tween
	/// backwards to hide the panel and returns before the label is touched, so the old value stays
	/// visible while it fades. For example, 3 shows "3"; a following 1 fades out with "3" still
	/// showing. A value of 0 or below plays no tween and only writes the label.
	/// </summary>
	void IGUIPlayerObserver.SetCombo(int a_Score)
	{
		if (a_Score > 1)
		{
			UITweener tween = m_ComboPanel.GetComponent<UITweener>();
			tween.method = UITweener.Method.BounceIn;
			tween.Play(true);
		}
		else if (a_Score == 1)
		{
			UITweener tween = m_ComboPanel.GetComponent<UITweener>();
			tween.method = UITweener.Method.EaseInOut;
			tween.Play(false);
			return;
		}

		m_ComboCounter.text = a_Score.ToString();
	}

	/// <summary>
	/// a_EnergyValue is the bar fraction, while a_Energy is the raw amount compared against skill
	/// costs.
	/// </summary>
	void IGUIPlayerObserver.SetCurrentEnergy(float a_EnergyValue, float a_Energy, bool aStillInRoom)
	{
		m_EnergyBar.sliderValue = a_EnergyValue;

		// The pile drive cost is scaled by the avatar modifier. For example, a cost of 50 with a
		// modifier of 0.2 needs 60 energy.
		bool pileDriveFlag = a_Energy >= Game.Instance.GameConstants.PileDriveCost * (1 + Game.Instance.Player.ActiveAvatar.PileDriveCostModifier);
		bool dashFlag = a_Energy >= Game.Instance.PlayerStats.DashCost;

		m_DashActiveSprite.gameObject.SetActive(dashFlag);
		m_DashInactiveSprite.gameObject.SetActive(!dashFlag);

		// The dash button changes only outside the room. Its collider state serves as the current
		// state, so the tween plays only when affordability flips, not on every energy update.
		if (!aStillInRoom)
		{
			if (!m_DashButton.gameObject.collider.enabled && dashFlag)
			{
				EnableDashButton();
			}
			else if (m_DashButton.gameObject.collider.enabled && !dashFlag)
			{
				DisableDashButton();
			}
		}

		m_PileDriveActiveSprite.gameObject.SetActive(pileDriveFlag);
		m_PileDriveInactiveSprite.gameObject.SetActive(!pileDriveFlag);
	}

	void IGUIPlayerObserver.DidSetNewHighScore(bool aSetNewHighScoreBool)
	{
		m_NewHighscoreSet = aSetNewHighScoreBool;
	}

	void IGUIPlayerObserver.SetDangerTime(float a_DangerTime)
	{
		// Both bar pairs are written even though only one panel is active.
		m_DangerTimeBar_1_1.sliderValue = a_DangerTime;
		m_DangerTimeBar_1_2.sliderValue = a_DangerTime;
		m_DangerTimeBar_2_1.sliderValue = a_DangerTime;
		m_DangerTimeBar_2_2.sliderValue = a_DangerTime;
	}

	void IGUIPlayerObserver.SetDangerDegree(int a_DangerDegree)
	{
		// Degree 0 only plays the danger and side-panel tweens backwards without deactivating
		// anything. Degree 1 resets all bars to full, shows bar set 1 and siren 1, and activates
		// and tweens in the panel. Degree 2 only swaps to bar set 2 and siren 2 and does not
		// activate or tween the danger panel. Any other value does nothing.
		switch (a_DangerDegree)
		{
			case 0:
				m_DangerTimePanel.GetComponent<UITweener>().Play(false);
				m_TopRightPanel.GetComponent<rd_UITweener>().Play(false);
				m_LeftPanel.GetComponent<rd_UITweener>().Play(false);
				break;
			case 1:
				m_DangerTimeBarPanel_1.SetActive(true);
				m_DangerTimeBarPanel_2.SetActive(false);
				m_DangerTimeBar_1_1.sliderValue = 1f;
				m_DangerTimeBar_1_2.sliderValue = 1f;
				m_DangerTimeBar_2_1.sliderValue = 1f;
				m_DangerTimeBar_2_2.sliderValue = 1f;

				m_SirenPanel_1.SetActive(true);
				m_SirenPanel_2.SetActive(false);

				m_DangerTimePanel.SetActive(true);
				m_DangerTimePanel.GetComponent<UITweener>().Play(true);
				m_TopRightPanel.GetComponent<rd_UITweener>().Play(true);
				m_LeftPanel.GetComponent<rd_UITweener>().Play(true);
				break;
			case 2:
				m_DangerTimeBarPanel_1.SetActive(false);
				m_DangerTimeBarPanel_2.SetActive(true);
				m_DangerTimeBar_1_1.sliderValue = 1f;
				m_DangerTimeBar_1_2.sliderValue = 1f;
				m_DangerTimeBar_2_1.sliderValue = 1f;
				m_DangerTimeBar_2_2.sliderValue = 1f;

				m_SirenPanel_1.SetActive(false);
				m_SirenPanel_2.SetActive(true);
				break;
		}
	}

	#endregion

	#region IGUIGameObserver Members

	void IGUIGameObserver.HideLoadingImage()
	{
	}

	/// <summary>
	/// Acts only while the root is active, and it deactivates the root first, so a repeated call
	/// does nothing. The final score is distance times score; for example, 120 and 15 give 1800.
	/// </summary>
	void IGUIGameObserver.GameOver()
	{
		if (m_Root.gameObject.activeSelf)
		{
			m_Root.gameObject.SetActive(false);

			NGUI_EndScreen.Instance.ShowAnimated(
				int.Parse(m_DistanceCounter.text),
				int.Parse(m_RupexCounter.text),
				int.Parse(m_DistanceCounter.text) * int.Parse(m_RupexCounter.text),
				m_NewHighscoreSet);
		}
	}

	void IGUIGameObserver.HideInGameGUI()
	{
		TweenAwayHUD();
	}

	/// <summary>
	/// Restores the HUD panels that ShowTutorial hid.
	/// </summary>
	void IGUIGameObserver.HideCurrentTutorial()
	{
		if (m_CurrentTutorial != null)
		{
			m_CurrentTutorial.SetActive(false);
		}

		m_ComboPanel.SetActive(true);
		m_RupexPanel.SetActive(true);
		m_DistancePanel.SetActive(true);

		m_SkillsGrid.gameObject.SetActive(true);
		m_EnergyPanel.SetActive(true);
	}

	#endregion

	#region ITutorialPieceGUIObserver Members

	/// <summary>
	/// No default case: a type not listed leaves m_CurrentTutorial unchanged, so the previously
	/// shown tutorial is activated again.
	/// </summary>
	void ITutorialPieceGUIObserver.ShowTutorial(GUITutorialTypes a_TutorialType)
	{
		switch (a_TutorialType)
		{
			case GUITutorialTypes.Intro:
				m_CurrentTutorial = m_IntroTutorial;
				break;
			case GUITutorialTypes.Outro:
				m_CurrentTutorial = m_OutroTutorial;
				break;
			case GUITutorialTypes.Strafe:
				m_CurrentTutorial = m_StrafeTutorial;
				break;
			case GUITutorialTypes.Jump:
				m_CurrentTutorial = m_JumpTutorial;
				break;
			case GUITutorialTypes.DoubleJump:
				m_CurrentTutorial = m_DoubleJumpTutorial;
				break;
			case GUITutorialTypes.PileDrive:
				m_CurrentTutorial = m_PileDriveTutorial;
				break;
			case GUITutorialTypes.Slide:
				m_CurrentTutorial = m_SlideTutorial;
				break;
			case GUITutorialTypes.Dash:
				m_CurrentTutorial = m_DashTutorial;
				break;
			case GUITutorialTypes.Kite:
				m_CurrentTutorial = m_KiteTutorial;
				break;
		}

		if (m_CurrentTutorial != null)
		{
			// On web player and in the editor, the tutorial text prompts keys instead of gestures
			// (see Start), so the hand sprite is hidden.
			if (Application.isWebPlayer || Application.isEditor)
			{
				Helper.FindChildTransformIncludeInactive(m_CurrentTutorial, "HandSprite").gameObject.SetActive(false);
			}
			m_CurrentTutorial.SetActive(true);
		}

		// The HUD is hidden while a tutorial is on screen, whether or not one was found.
		m_ComboPanel.SetActive(false);
		m_RupexPanel.SetActive(false);
		m_DistancePanel.SetActive(false);

		m_SkillsGrid.gameObject.SetActive(false);
		m_EnergyPanel.SetActive(false);
	}

	#endregion

	/// <summary>
	/// Null until some instance's Awake has run.
	/// </summary>
	public static NGUI_InGameHud Instance
	{
		get
		{
			return m_Instance;
		}
	}

	private void Awake()
	{
		m_Instance = this;
	}

	private void Start()
	{
		// TutorialLevelPiece may have no subject instance. In that case registration is skipped
		// and tutorial events never reach this HUD.
		Game.SubjectInstance.RegisterObserver(this);
		Player.SubjectInstance.RegisterObserver(this);
		if (TutorialLevelPiece.SubjectInstance != null)
		{
			TutorialLevelPiece.SubjectInstance.RegisterObserver(this);
		}

		// Every lookup below goes by GameObject name, including inactive objects, so renaming an
		// object in the scene leaves the matching field null.
		m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_InGameHud");

		m_TopRightPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "RightPanel");
		m_DashButtonPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "DashButtonPanel");
		m_LeftPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "LeftPanel");

		m_PausedPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "PausedPanel");

		m_InformationPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "InformationPanel");
		m_OkButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("OkButton", m_InformationPanel);
		m_InformationLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("InformationLabel", m_InformationPanel);

		m_DialogPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "DialogPanel");
		m_DialogLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("DialogLabel", m_DialogPanel);
		m_DialogNoButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("NoButton", m_DialogPanel);
		m_DialogYesButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("YesButton", m_DialogPanel);

		m_DistancePanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "DistancePanel");
		m_RupexPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "RupexPanel");
		m_ComboPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "ComboPanel");
		m_DistanceCounter = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("RunCounter", m_DistancePanel);
		m_RupexCounter = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("ScoreCounter", m_RupexPanel);
		m_ComboCounter = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("ComboCounter", m_ComboPanel);
		m_DashButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("DashButton", m_DashButtonPanel);

		m_DangerTimePanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "DangerTimePanel");
		m_DangerTimeBarPanel_1 = NGUI_Utility.FindChildObjectIncludeInactive(m_DangerTimePanel, "DangerTimeBarPanel_1");
		m_DangerTimeBarPanel_2 = NGUI_Utility.FindChildObjectIncludeInactive(m_DangerTimePanel, "DangerTimeBarPanel_2");
		m_DangerTimeBar_1_1 = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("DangerTimeBar_1_1", m_DangerTimeBarPanel_1);
		m_DangerTimeBar_1_2 = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("DangerTimeBar_1_2", m_DangerTimeBarPanel_1);
		m_DangerTimeBar_2_1 = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("DangerTimeBar_2_1", m_DangerTimeBarPanel_2);
		m_DangerTimeBar_2_2 = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("DangerTimeBar_2_2", m_DangerTimeBarPanel_2);

		m_SirenPanel_1 = NGUI_Utility.FindChildObjectIncludeInactive(m_DangerTimePanel, "SirenPanel_1");
		m_SirenPanel_2 = NGUI_Utility.FindChildObjectIncludeInactive(m_DangerTimePanel, "SirenPanel_2");

		m_SkillsGrid = NGUI_Utility.FindWidgetIncludeInactive<UIGrid>("SkillsPanel", m_Root.gameObject);
		m_DashPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_SkillsGrid.gameObject, "DashPanel");
		m_DashActiveSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("DashActiveSprite", m_DashPanel);
		m_DashInactiveSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("DashInactiveSprite", m_DashPanel);
		m_PileDrivePanel = NGUI_Utility.FindChildObjectIncludeInactive(m_SkillsGrid.gameObject, "PileDrivePanel");
		m_PileDriveActiveSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("PileDriveActiveSprite", m_PileDrivePanel);
		m_PileDriveInactiveSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("PileDriveInactiveSprite", m_PileDrivePanel);

		m_LeftButtonsPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "LeftButtonsPanel");
		m_RightButtonsPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "RightButtonsPanel");
		m_TopPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "TopPanel");
		m_RunPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_RightButtonsPanel, "RunPanel");
		m_UpgradePanel = NGUI_Utility.FindChildObjectIncludeInactive(m_RightButtonsPanel, "UpgradePanel");
		m_ObjectivesPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_RightButtonsPanel, "ObjectivesPanel");

		m_EnergyPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "EnergyPanel");
		m_EnergyBar = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("EnergyBar", m_EnergyPanel);
		m_RunButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("RunButton", m_RunPanel);
		m_CharacterSelectionButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("CharacterSelectionButton", m_LeftButtonsPanel);
		m_ShopButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ShopButton", m_LeftButtonsPanel);
		m_OptionButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("OptionButton", m_LeftButtonsPanel);
		m_UpgradeButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("UpgradeButton", m_UpgradePanel);
		m_ObjectivesButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ObjectivesButton", m_ObjectivesPanel);
		m_CloudLoadButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("CloudLoadButton", m_TopPanel);
		m_CloudSaveButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("CloudSaveButton", m_TopPanel);

		GameObject tutorialPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "TutorialPanel");
		m_IntroTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "IntroTutorial");
		m_OutroTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "OutroTutorial");
		m_StrafeTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "StrafeTutorial");
		m_JumpTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "JumpTutorial");
		m_DoubleJumpTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "DoubleJumpTutorial");
		m_SlideTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "SlideTutorial");
		m_PileDriveTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "PileDriveTutorial");
		m_KiteTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "KiteTutorial");
		m_DashTutorial = NGUI_Utility.FindChildObjectIncludeInactive(tutorialPanel, "DashTutorial");

		// The true argument includes inactive labels, since the tutorial panels start hidden.
		UILabel[] tutorialContent = tutorialPanel.GetComponentsInChildren<UILabel>(true);

		for (int i = 0; i < tutorialContent.Length; i++)
		{
			// Placeholders are replaced with platform-specific instructions wrapped in NGUI colour
			// tags: green text, then back to white. Each Replace runs on the result of the
			// previous one.
			tutorialContent[i].text = tutorialContent[i].text.Replace("UPINPUT", "[00dd00]" + (Application.isWebPlayer || Application.isEditor ? "press up arrow" : "Slide your finger upwards") + "[ffffff]");
			tutorialContent[i].text = tutorialContent[i].text.Replace("DASHINPUT", "[00dd00]" + (Application.isWebPlayer || Application.isEditor ? "press space button" : "Double tap or press dash button") + "[ffffff]");
			tutorialContent[i].text = tutorialContent[i].text.Replace("TAPINPUT", "[00dd00]" + (Application.isWebPlayer || Application.isEditor ? "press space button" : "Tap the screen") + "[ffffff]");
			tutorialContent[i].text = tutorialContent[i].text.Replace("DOWNINPUT", "[00dd00]" + (Application.isWebPlayer || Application.isEditor ? "press down arrow" : "Slide your finger downwards") + "[ffffff]");
			tutorialContent[i].text = tutorialContent[i].text.Replace("STRAFEINPUT", "[00dd00]" + (Application.isWebPlayer || Application.isEditor ? "press left or right arrow" : "Slide your finger left or right") + "[ffffff]");
		}


		m_CharacterSelectionButton.AddCallback(CharacterSelectionButtonClicked);
		m_RunButton.AddCallback(RunButtonClicked);
		m_UpgradeButton.AddCallback(UpgradeButtonClicked);
		m_ObjectivesButton.AddCallback(ObjectivesButtonClicked);
		m_CloudLoadButton.AddCallback(CloudLoadButtonClicked);
		m_CloudSaveButton.AddCallback(CloudSaveButtonClicked);
		m_DialogNoButton.AddCallback(CloseDialog);
		m_ShopButton.AddCallback(ShopButtonClicked);
		m_DashButton.AddCallback(DashButtonClicked);
		m_OptionButton.AddCallback(OptionButtonClicked);
		m_OkButton.AddCallback(CloseInformation);

		// The combo starts at 1, matching the value HideScorePanel resets to.
		m_ComboCounter.text = "1";

		// Results of LoadFromCloud come back through these callbacks rather than from the load
		// call itself.
		CloudDataHandler.AddLoadSucceededCallback(ShowLoadSuccessfull);
		CloudDataHandler.AddLoadFailedCallback(ShowLoadingFailedInformation);

		// Web player builds hide the cloud and shop buttons. Their colliders are still toggled by
		// EnableButtons and DisableButtons.
		if (Application.isWebPlayer)
		{
			m_CloudLoadButton.gameObject.SetActive(false);
			m_CloudSaveButton.gameObject.SetActive(false);
			m_ShopButton.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		// GetKeyUp fires once per release, so holding Escape does not toggle pause every frame.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (!m_InMainMenu)
			{
				Game.Instance.TogglePause();

				// The paused panel follows the game's pause state after the toggle, not a local
				// flag.
				m_PausedPanel.SetActive(Game.Instance.IsPaused());
			}
			else
			{
				ShowQuitDialog();
			}
		}
	}

	private void ShowQuitDialog()
	{
		// CloseInformation re-enables the buttons, so it must run before DisableButtons; in the
		// other order the menu would stay clickable behind the dialog.
		CloseInformation(null);
		DisableButtons();

		m_DialogPanel.SetActive(true);
		m_DialogLabel.text = "Sure you want to quit?";
		// Clearing first drops any save or load callback left on the Yes button, so Yes only
		// quits.
		m_DialogYesButton.ClearCallbacks();
		m_DialogYesButton.AddCallback(QuitGame);
	}

	private void QuitGame(GameObject go)
	{
		Application.Quit();
	}

	/// <summary>
	/// Reverses every tweener on the HUD panels. The combo tween is switched to EaseInOut so it
	/// does not replay the BounceIn used when a combo starts.
	/// </summary>
	private void TweenAwayHUD()
	{
		UITweener[] tweeners = m_DistancePanel.GetComponents<UITweener>();
		foreach (UITweener t in tweeners)
		{
			t.Play(false);
		}

		tweeners = m_RupexPanel.GetComponents<UITweener>();
		foreach (UITweener t2 in tweeners)
		{
			t2.Play(false);
		}

		tweeners = m_SkillsGrid.gameObject.GetComponents<UITweener>();
		foreach (UITweener t3 in tweeners)
		{
			t3.Play(false);
		}

		tweeners = m_EnergyPanel.GetComponents<UITweener>();
		foreach (UITweener t4 in tweeners)
		{
			t4.Play(false);
		}

		UITweener tween = m_ComboPanel.GetComponent<UITweener>();
		tween.method = UITweener.Method.EaseInOut;
		tween.Play(false);

		// The dash button is not used on web player, and DisableDashButton also returns early
		// there.
		if (!Application.isWebPlayer)
		{
			DisableDashButton();
		}
	}

	/// <summary>
	/// The combo panel is left out here; SetCombo tweens it in when a combo above 1 arrives.
	/// </summary>
	private void TweenInHUD()
	{
		UITweener[] tweeners = m_DistancePanel.GetComponents<UITweener>();
		foreach (UITweener t in tweeners)
		{
			t.Play(true);
		}

		tweeners = m_RupexPanel.GetComponents<UITweener>();
		foreach (UITweener t2 in tweeners)
		{
			t2.Play(true);
		}

		tweeners = m_SkillsGrid.gameObject.GetComponents<UITweener>();
		foreach (UITweener t3 in tweeners)
		{
			t3.Play(true);
		}

		tweeners = m_EnergyPanel.GetComponents<UITweener>();
		foreach (UITweener t4 in tweeners)
		{
			t4.Play(true);
		}
	}

	/// <summary>
	/// Called by name through callWhenFinished on the top panel's tweeners (set in
	/// RunButtonClicked), so renaming this method breaks the switch into the HUD.
	/// </summary>
	private void ActivateScorePanel()
	{
		m_TopPanel.SetActive(false);
		m_RightButtonsPanel.SetActive(false);
		m_LeftButtonsPanel.SetActive(false);

		m_DistancePanel.SetActive(true);
		m_RupexPanel.SetActive(true);
		m_ComboPanel.SetActive(true);
		m_DangerTimePanel.SetActive(false);

		if (!Application.isWebPlayer)
		{
			m_DashButtonPanel.SetActive(true);
		}
		m_SkillsGrid.gameObject.SetActive(true);
		m_EnergyPanel.SetActive(true);
		m_DashPanel.SetActive(true);

		m_SkillsGrid.Reposition();
		TweenInHUD();

		// The combo panel's position is fixed here on every run start.
		m_ComboPanel.transform.localPosition = new Vector3(200f, -233f, -1f);
	}

	private void HideScorePanel()
	{
		m_TopPanel.SetActive(true);
		m_RightButtonsPanel.SetActive(true);
		m_LeftButtonsPanel.SetActive(true);

		m_RupexPanel.SetActive(false);
		m_DistancePanel.SetActive(false);
		m_ComboPanel.SetActive(false);
		m_EnergyPanel.SetActive(false);
		m_DangerTimePanel.SetActive(false);

		m_SkillsGrid.gameObject.SetActive(false);

		// Resets the counters so GameOver and the next run start from 0 distance, 0 score and
		// combo 1.
		m_RupexCounter.text = "0";
		m_DistanceCounter.text = "0";
		m_ComboCounter.text = "1";

		UITweener[] riteTweeners = m_RightButtonsPanel.GetComponentsInChildren<UITweener>();
		foreach (UITweener t in riteTweeners)
		{
			t.Play(false);
		}
		UITweener[] leftTweeners = m_LeftButtonsPanel.GetComponentsInChildren<UITweener>();
		foreach (UITweener t in leftTweeners)
		{
			t.Play(false);
		}

		UITweener[] tweeners = m_TopPanel.GetComponents<UITweener>();
		foreach (UITweener t in tweeners)
		{
			// Clears the finish callback before playing backwards, so returning to the menu does
			// not call ActivateScorePanel again.
			t.callWhenFinished = string.Empty;
			t.Play(false);
		}
	}

	private void CharacterSelectionButtonClicked(GameObject a_Sender)
	{
		m_Root.gameObject.SetActive(false);
		NGUI_CharacterSelectMenu.Instance.Show();
	}

	private void DashButtonClicked(GameObject aSender)
	{
		Game.Instance.Player.TryDash();
	}

	private void RunButtonClicked(GameObject a_Sender)
	{
		// Escape now toggles pause instead of offering to quit.
		m_InMainMenu = false;
		DisableButtons();
		Game.Instance.StartGame();

		UITweener[] riteTweeners = m_RightButtonsPanel.GetComponentsInChildren<UITweener>();
		foreach (UITweener t in riteTweeners)
		{
			t.Play(true);
		}
		UITweener[] leftTweeners = m_LeftButtonsPanel.GetComponentsInChildren<UITweener>();
		foreach (UITweener t in leftTweeners)
		{
			t.Play(true);
		}

		// Only the top panel's tweeners get the finish callback, so the HUD appears once that
		// tween ends, not when the side panels finish.
		UITweener[] tweeners = m_TopPanel.GetComponents<UITweener>();
		foreach (UITweener t in tweeners)
		{
			t.eventReceiver = gameObject;
			t.callWhenFinished = "ActivateScorePanel";
			t.Play(true);
		}
	}

	/// <summary>
	/// Does not clear the Yes callbacks; callers add theirs afterwards, and CloseDialog clears
	/// them.
	/// </summary>
	private void ShowDialogue(string aText)
	{
		DisableButtons();
		m_DialogLabel.text = aText;
		m_DialogPanel.SetActive(true);
	}

	private void DisableButtons()
	{
		// Disabling colliders blocks clicks while keeping the buttons visible.
		m_CloudLoadButton.collider.enabled = false;
		m_CloudSaveButton.collider.enabled = false;
		m_RunButton.collider.enabled = false;
		m_UpgradeButton.collider.enabled = false;
		m_ObjectivesButton.collider.enabled = false;
		m_CharacterSelectionButton.collider.enabled = false;
		m_ShopButton.collider.enabled = false;
		m_OptionButton.collider.enabled = false;
	}

	private void EnableButtons()
	{
		m_CloudLoadButton.collider.enabled = true;
		m_CloudSaveButton.collider.enabled = true;
		m_RunButton.collider.enabled = true;
		m_UpgradeButton.collider.enabled = true;
		m_ObjectivesButton.collider.enabled = true;
		m_CharacterSelectionButton.collider.enabled = true;
		m_ShopButton.collider.enabled = true;
		m_OptionButton.collider.enabled = true;
	}

	private void CloudSaveButtonClicked(GameObject a_Sender)
	{
		// Without mobile internet, only the information panel is shown, and the buttons stay
		// enabled.
		if (!Helper.IsMobileAndHasInternet())
		{
			ShowMissingInternetInformation();
			return;
		}

		// Returns while a dialog is open, so a second SaveToCloud callback cannot be stacked on
		// the Yes button.
		if (m_DialogPanel.activeSelf)
		{
			return;
		}
		if (CloudDataHandler.IsLoggedIn())
		{
			ShowDialogue("Sure you want to SAVE? \nWill overwrite cloud data\nwith current local data");
			m_DialogYesButton.AddCallback(SaveToCloud);
		}
		else
		{
			// When not logged in, only a login is attempted; the user must press the button again
			// to see the dialog.
			CloudDataHandler.TryLogin(string.Empty);
		}
	}

	private void CloudLoadButtonClicked(GameObject a_Sender)
	{
		if (!Helper.IsMobileAndHasInternet())
		{
			ShowMissingInternetInformation();
			return;
		}

		if (m_DialogPanel.activeSelf)
		{
			return;
		}
		if (CloudDataHandler.IsLoggedIn())
		{
			ShowDialogue("Sure you want to LOAD? \nWill overwrite local data\nwith last cloud save");
			m_DialogYesButton.AddCallback(LoadFromCloud);
		}
		else
		{
			CloudDataHandler.TryLogin(string.Empty);
		}
	}

	private void SaveToCloud(GameObject aSender)
	{
		// CloseDialog re-enables the buttons and clears the callbacks; the success message is
		// shown right after the save call and not through a callback.
		CloseDialog(null);
		CloudDataHandler.SaveCloudData();
		ShowSaveSuccessfull(0, string.Empty);
		// The buttons stay disabled until the OK button runs CloseInformation.
		DisableButtons();
	}

	private void LoadFromCloud(GameObject a_Sender)
	{
		CloseDialog(null);
		// Success or failure is shown by the callbacks registered in Start; the buttons stay
		// disabled until that information is closed.
		CloudDataHandler.LoadCloudData();
		DisableButtons();
	}

	private void ShowMissingInternetInformation()
	{
		m_InformationLabel.text = "No internet connection\nfound :(";
		m_InformationPanel.SetActive(true);
	}

	private void ShowLoadingFailedInformation(string aString)
	{
		m_InformationLabel.text = "Loading failed!\n";
		m_InformationPanel.SetActive(true);
	}

	/// <summary>
	/// The key and string arguments are ignored; only the fixed message is shown.
	/// </summary>
	private void ShowLoadSuccessfull(int key, string aString)
	{
		m_InformationLabel.text = "Cloud data loaded!";
		m_InformationPanel.SetActive(true);
	}

	private void ShowSaveSuccessfull(int key, string aString)
	{
		m_InformationLabel.text = "Data saved to cloud!";
		m_InformationPanel.SetActive(true);
	}

	/// <summary>
	/// Used both by the No button and internally after Yes actions; it always re-enables the menu
	/// buttons.
	/// </summary>
	private void CloseDialog(GameObject aSender)
	{
		m_DialogYesButton.ClearCallbacks();
		m_DialogPanel.SetActive(false);
		EnableButtons();
	}

	/// <summary>
	/// Also called with null by ShowQuitDialog, since the sender is not used.
	/// </summary>
	private void CloseInformation(GameObject aSender)
	{
		m_InformationPanel.SetActive(false);
		EnableButtons();
	}

	private void ShopButtonClicked(GameObject aSender)
	{
		// Shop, options, upgrade and objectives all hide this root before showing their own menu;
		// returning is done through Show or ShowMainMenu.
		m_Root.gameObject.SetActive(false);
		NGUI_ShopMenu.Instance.Show();
	}

	private void OptionButtonClicked(GameObject aSender)
	{
		m_Root.gameObject.SetActive(false);
		NGUI_OptionsMenu.Instance.Show();
	}

	private void UpgradeButtonClicked(GameObject aSender)
	{
		m_Root.gameObject.SetActive(false);
		NGUI_UpgradeMenu.Instance.Show(true);
	}

	private void ObjectivesButtonClicked(GameObject a_Sender)
	{
		m_Root.gameObject.SetActive(false);
		NGUI_ObjectivesMenu.Instance.Show();
	}

	/// <summary>
	/// Only reactivates the root; unlike ShowInGameHud, it plays no tweens.
	/// </summary>
	public void Show()
	{
		m_Root.gameObject.SetActive(true);
	}


	/// <summary>
	/// CloseDialog also re-enables the menu buttons and clears any pending Yes callback before the
	/// HUD tweens back in.
	/// </summary>
	public void ShowInGameHud()
	{
		CloseDialog(null);

		m_Root.gameObject.SetActive(true);
		TweenInHUD();
	}

	/// <summary>
	/// Restores the main-menu layout and resets the counters through HideScorePanel.
	/// </summary>
	public void ShowMainMenu()
	{
		m_InMainMenu = true;
		EnableButtons();
		m_Root.gameObject.SetActive(true);
		HideScorePanel();
	}

	private void OnEnergyValueChanged(float a_Value)
	{
		// The bar turns white once above 0.99 with no ping-pong tween, and green whenever that
		// tween exists. Otherwise the colour is left as it was; for example, 0.5 with no tween
		// changes nothing.
		if (a_Value > 0.99f && m_PingPongTween == null)
		{
			m_EnergyBar.foreground.GetComponent<UISprite>().color = Color.white;
		}
		else if (m_PingPongTween != null)
		{
			m_EnergyBar.foreground.GetComponent<UISprite>().color = Color.green;
		}
	}

	/// <summary>
	/// The collider state set here is what SetCurrentEnergy reads to decide whether the button is
	/// currently on.
	/// </summary>
	public void EnableDashButton()
	{
		if (Application.isWebPlayer)
		{
			return;
		}
		UITweener tween = m_DashButton.gameObject.GetComponent<UITweener>();
		tween.method = UITweener.Method.BounceIn;
		tween.Play(true);

		m_DashButton.gameObject.collider.enabled = true;
	}

	public void DisableDashButton()
	{
		if (Application.isWebPlayer)
		{
			return;
		}
		UITweener tween = m_DashButton.gameObject.GetComponent<UITweener>();
		// BounceOut played backwards hides the button, and disabling the collider stops taps while
		// it is hidden.
		tween.method = UITweener.Method.BounceOut;
		tween.Play(false);

		m_DashButton.gameObject.collider.enabled = false;
	}
}
