/*
 * Runs the animated results screen shown at the end of a run. Start finds every widget by name
 * under the end-screen UIRoot, registers with the achievement and objective handlers, then
 * deactivates itself. Those handlers push objective data, the money total minus rewards, and
 * completed achievements through the observer methods before ShowAnimated starts a chain of
 * tweens. Each step starts the next through CallWhenFinished method-name strings or OnComplete
 * delegates, and the money counter counts up as each reward tween ends. Restart, main menu and
 * Escape all tear everything down through HideWidgets, and the nested ObjectivePanel runs one
 * row's own chain.
 */
using AssemblyCSharp;
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;
using TweenMethod = rd_UITweener.TweenMethod;
using TweenStyle = rd_UITweener.TweenStyle;

public class NGUI_EndScreen : MonoBehaviour, IGUIAchievementObserver, IGUIObjectiveHandlerObserver, IObserver
{
	public UIRoot m_Root;
	private GameObject m_EndScreenPanel;
	private UITexture m_Background;
	/// <summary>
	/// SetObjectivesToShow writes into this array by index, so it can take at most three objective
	/// entries.
	/// </summary>
	private ObjectivePanel[] m_ObjectivePanels = new ObjectivePanel[3];
	private GameObject m_ResultPanel;
	private UILabel m_DistanceLabel;
	private UILabel m_RupexLabel;
	private UILabel m_TotalScoreLabel;
	private UISprite m_HighScoreBar;
	private GameObject m_HighScoreText;
	/// <summary>
	/// Set by ShowAnimated and read by TweenBackgroundBars to decide whether the high-score bar,
	/// its text and the social buttons appear.
	/// </summary>
	private bool m_NewHighScore;
	private GameObject m_TwitterButtonPanel;
	private GameObject m_FacebookButtonPanel;
	private GameObject m_ShareButtonPanel;
	private GameObject m_ObjectivesPanel;
	private GameObject m_AchievementPanel;
	private UISprite m_AchievementBackground;
	private UISprite m_CupSprite;
	private GameObject m_RewardPanel;
	private UILabel m_RewardLabel;
	private UILabel m_AchievementDescription;
	/// <summary>
	/// Achievements shown one after another. m_CurrentAchievementIndex picks the entry on screen
	/// and moves forward once per achievement, after its reward animation.
	/// </summary>
	private IList<AchievementHandler.GUIAchievementData> m_CurrentAchievements;
	private int m_CurrentAchievementIndex;
	private GameObject m_RestartPanel;
	private UIButtonComponent m_RestartButton;
	/// <summary>
	/// True while the current achievement's reward is a positive money amount. It picks the reward
	/// label size (130 or 70) and fade length, and decides whether the money counter is increased.
	/// </summary>
	private bool tweeningMoney = true;
	/// <summary>
	/// Starts at the money total minus this run's rewards. Each finished reward tween adds its
	/// amount back, so the counter ends at the full total.
	/// </summary>
	private int m_PlayerMoney;
	private GameObject m_PlayerMoneyPanel;
	private UILabel m_PlayerMoneyLabel;
	private GameObject m_BottomPanel;
	private UISprite m_BottomBackground;
	private GameObject m_MainMenuPanel;
	private GameObject m_UpgradesPanel;
	private UIButtonComponent m_MainMenuButton;
	private UIButtonComponent m_UpgradesButton;
	/// <summary>
	/// Assigned in Awake, so other objects can reach the screen even after Start has deactivated
	/// it.
	/// </summary>
	private static NGUI_EndScreen m_Instance;
	public static NGUI_EndScreen Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// <summary>
	/// Copies entry i into the row at index i, with no check against the three-row limit. Any row
	/// beyond the list's count keeps its earlier data, which ShowAnimated still reads.
	/// </summary>
	void IGUIObjectiveHandlerObserver.SetObjectivesToShow(List<ObjectiveHandler.GUIObjectiveData> a_ObjectiveDataList, int a_PlayerMoneyMinusRewards)
	{
		for (int i = 0; i < a_ObjectiveDataList.Count; i++)
		{
			m_ObjectivePanels[i].SetGUIObjectiveData(a_ObjectiveDataList[i]);
		}

		m_PlayerMoney = a_PlayerMoneyMinusRewards;
		// A negative total is treated as a wrapped int sum and pinned to int.MaxValue, so the
		// counter never shows a negative amount.
		if (m_PlayerMoney < 0)
		{
			m_PlayerMoney = int.MaxValue;
		}
	}

	void IGUIAchievementObserver.SetCompletedAchievement(IList<AchievementHandler.GUIAchievementData> a_CurrentAchievements)
	{
		// Stored only while the screen is inactive, so a list that arrives during the reveal
		// cannot replace the list being stepped through by index.
		if (!gameObject.activeSelf) m_CurrentAchievements = a_CurrentAchievements;
	}

	private void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// Registration happens before the SetActive(false) at the end of Start. The observer
		// methods above are plain calls, so they still reach this component while it is inactive.
		AchievementHandler.SubjectInstance.RegisterObserver(this);
		ObjectiveHandler.ObjectiveSubjectInstance.RegisterObserver(this);
		m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_EndScreen");

		m_EndScreenPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "EndScreenPanel");
		m_Background = NGUI_Utility.FindWidgetIncludeInactive<UITexture>("BackgroundTexture", m_EndScreenPanel);

		m_ResultPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "ResultPanel");
		m_DistanceLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("DistanceLabel", m_ResultPanel);
		m_RupexLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("RupexLabel", m_ResultPanel);
		m_TotalScoreLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("TotalScoreLabel", m_ResultPanel);
		m_HighScoreBar = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("HighScoreBar", m_ResultPanel);

		m_ObjectivesPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "ObjectivesPanel");
		m_ObjectivePanels[0] = new ObjectivePanel(m_ObjectivesPanel, "ObjectivePanel_1");
		m_ObjectivePanels[1] = new ObjectivePanel(m_ObjectivesPanel, "ObjectivePanel_2");
		m_ObjectivePanels[2] = new ObjectivePanel(m_ObjectivesPanel, "ObjectivePanel_3");

		// Fixed local positions stack the three rows 200 units apart.
		m_ObjectivePanels[0].SetRootPosition(new Vector3(210.0f, 100.0f, 0.0f));
		m_ObjectivePanels[1].SetRootPosition(new Vector3(210.0f, -100.0f, 0.0f));
		m_ObjectivePanels[2].SetRootPosition(new Vector3(210.0f, -300.0f, 0.0f));

		m_AchievementPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "AchievementPanel");
		m_RewardPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_AchievementPanel, "RewardPanel");
		m_RewardLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("RewardLabel", m_RewardPanel);
		m_AchievementDescription = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("AchievementDescription", m_AchievementPanel);
		m_CupSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("CupSprite", m_AchievementPanel);
		m_AchievementBackground = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("AchievementBackground", m_AchievementPanel);

		m_RestartPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "RestartPanel");
		m_RestartButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("RestartButton", m_RestartPanel);

		m_PlayerMoneyPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "PlayerMoneyPanel");
		m_PlayerMoneyLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("PlayerMoneyLabel", m_PlayerMoneyPanel);

		m_BottomPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "BottomPanel");
		m_BottomBackground = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("BottomBackground", m_BottomPanel);

		m_MainMenuPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_BottomPanel, "MainMenuPanel");
		m_UpgradesPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_BottomPanel, "UpgradesPanel");
		m_MainMenuButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("MainMenuButton", m_MainMenuPanel);
		m_UpgradesButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("UpgradesButton", m_UpgradesPanel);

		m_TwitterButtonPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "TwitterButtonPanel");
		m_FacebookButtonPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "FacebookButtonPanel");
		m_ShareButtonPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "ShareButtonPanel");

		// The social panels start hidden. TweenBackgroundBars shows them only for a new high
		// score.
		m_TwitterButtonPanel.SetActive(false);
		m_FacebookButtonPanel.SetActive(false);
		m_ShareButtonPanel.SetActive(false);

		m_HighScoreText = NGUI_Utility.FindChildObjectIncludeInactive(m_EndScreenPanel, "NewHighScoreLabel");

		UIButtonComponent facebookButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("FacebookButton", m_FacebookButtonPanel);
		UIButtonComponent twitterButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("TwitterButton", m_TwitterButtonPanel);
		UIButtonComponent shareButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ShareButton", m_ShareButtonPanel);

		facebookButton.AddCallback(FacebookButtonPressed);
		twitterButton.AddCallback(TwitterButtonPressed);    
		// The share button, used on the web-player path, is wired to the same handler as the
		// Facebook button.
		shareButton.AddCallback(FacebookButtonPressed);
		m_RestartButton.AddCallback(RestartButtonPressed);
		m_MainMenuButton.AddCallback(MainMenuButtonPressed);
		m_UpgradesButton.AddCallback(UpgradeButtonPressed);
		// Deactivating here hides the screen until ShowAnimated turns it back on. Update does not
		// run while inactive, so Escape only acts while the screen is shown.
		gameObject.SetActive(false);
	}

	void Update()
	{
		// Unity also reports the Android back button as KeyCode.Escape. Escape leads to the main
		// menu with a null sender.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			MainMenuButtonPressed(null);
		}
	}

	/// <summary>
	/// Entry point for the reveal. The whole panel slides down from three screen heights above, and
	/// when that finishes TweenResultPanel runs. For example, with two completed objectives
	/// tweenDelay is 6, so the achievement background starts after 2 + 6 + 0.5 = 8.5 s.
	/// </summary>
	public void ShowAnimated(int a_Distance, int a_Rupex, int a_TotalScore, bool a_NewHighScore)
	{
		// Restarts the achievement sequence at the first entry.
		m_CurrentAchievementIndex = 0;
		gameObject.SetActive(true);
		m_RupexLabel.text = "Rupex:" + a_Rupex.ToString();
		m_DistanceLabel.text = "Distance:" + a_Distance.ToString();
		// The bracketed hex is an NGUI inline color tag applied to the score digits.
		m_TotalScoreLabel.text = "TotalScore:[006400]" + a_TotalScore.ToString();
		m_NewHighScore = a_NewHighScore;

		m_EndScreenPanel.SetActive(true);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_EndScreenPanel, 0.8f, new Vector3(0.0f, Screen.height * 3.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), TweenMethod.CircEaseOut, 0.0f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenResultPanel";

		float tweenDelay = 0.0f;
		// Each completed objective adds 3 s. The total pushes back the achievement sequence and is
		// also passed to TweenBackgroundBars.
		for (int i = 0; i < m_ObjectivePanels.Length; i++)
		{
			if (m_ObjectivePanels[i].GetObjectiveData().CurrentObjective.Completed)
			{
				tweenDelay += 3.0f;
			}
		}

		// m_CurrentAchievements must already have been set by SetCompletedAchievement. An empty
		// list skips the whole achievement chain.
		if (m_CurrentAchievements.Count > 0)
		{
			TweenAchievementBackground(2.0f + tweenDelay);
		}

		TweenBottomButtonsAfter(0.3f);
		TweenBackgroundBars(tweenDelay);
		// These subscriptions are removed in HideWidgets. The pair must stay matched, or each
		// later show would add another copy of every handler.
		if (!Application.isWebPlayer)
		{
			FacebookManager.dialogCompletedWithUrlEvent += PostedOnFacebook;
			TwitterManager.loginSucceededEvent += SocialHandler.PostNewHighscoreOnTwitter;
			TwitterManager.loginFailedEvent += EnableTwitterButton;
			TwitterManager.requestDidFinishEvent += MadeTweet;
			TwitterManager.requestDidFailEvent += EnableTwitterButton;
		}
	}

	/// <summary>
	/// Undoes UpgradeButtonPressed: it restores the three bottom buttons and refreshes the money
	/// label from the saved amount.
	/// </summary>
	public void Show()
	{
		m_PlayerMoneyLabel.text = SavedStuff.Instance.AvailableMoney + " RX";
		m_UpgradesButton.gameObject.SetActive(true);
		m_RestartButton.gameObject.SetActive(true);
		m_MainMenuButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets every tweener under the root first. It then destroys the tweeners on the achievement
	/// and money panels and in each objective row, so the next show's Begin calls start from fresh
	/// components. After that it deactivates the widgets and removes the social event handlers
	/// added in ShowAnimated.
	/// </summary>
	private void HideWidgets()
	{
		rd_UITweener[] animations = m_Root.gameObject.GetComponentsInChildren<rd_UITweener>(true);
		for (int i = 0; i < animations.Length; i++)
		{
			animations[i].Reset();
		}

		animations = m_AchievementPanel.gameObject.GetComponentsInChildren<rd_UITweener>(true);
		for (int i = 0; i < animations.Length; i++)
		{
			GameObject.Destroy(animations[i]);
		}

		animations = m_PlayerMoneyPanel.gameObject.GetComponentsInChildren<rd_UITweener>(true);
		for (int i = 0; i < animations.Length; i++)
		{
			GameObject.Destroy(animations[i]);
		}

		for (int i = 0; i < m_ObjectivePanels.Length; i++)
		{
			m_ObjectivePanels[i].HideWidgets();
		}

		m_AchievementBackground.gameObject.SetActive(false);
		m_AchievementDescription.gameObject.SetActive(false);
		m_CupSprite.gameObject.SetActive(false);
		m_RewardPanel.SetActive(false);
		m_UpgradesPanel.gameObject.SetActive(false);
		m_MainMenuPanel.gameObject.SetActive(false);
		m_ResultPanel.SetActive(false);
		m_BottomBackground.gameObject.SetActive(false);
		m_RestartPanel.gameObject.SetActive(false);
		m_PlayerMoneyPanel.gameObject.SetActive(false);
		m_HighScoreBar.gameObject.SetActive(false);
		m_HighScoreText.SetActive(false);
		m_TwitterButtonPanel.SetActive(false);
		m_FacebookButtonPanel.SetActive(false);
		m_ShareButtonPanel.SetActive(false);

		FacebookManager.dialogCompletedWithUrlEvent -= PostedOnFacebook;
		TwitterManager.loginSucceededEvent -= SocialHandler.PostNewHighscoreOnTwitter;
		TwitterManager.loginFailedEvent -= EnableTwitterButton;
		TwitterManager.requestDidFinishEvent -= MadeTweet;
		TwitterManager.requestDidFailEvent -= EnableTwitterButton;
	}

	/// <summary>
	/// Tears the screen down first, then hands control back to the in-game HUD and restarts the
	/// game.
	/// </summary>
	private void RestartButtonPressed(GameObject a_Sender)
	{
		gameObject.SetActive(false);
		m_EndScreenPanel.SetActive(false);
		HideWidgets();
		NGUI_InGameHud.Instance.ShowInGameHud();
		Game.GUIObserverInstance.RestartGame();
	}

	/// <summary>
	/// Reached from the button and from Escape, in which case a_Sender is null.
	/// </summary>
	private void MainMenuButtonPressed(GameObject a_Sender)
	{
		gameObject.SetActive(false);
		m_EndScreenPanel.SetActive(false);
		HideWidgets();
		NGUI_InGameHud.Instance.ShowMainMenu();
		Game.Instance.Reset(true);
	}

	/// <summary>
	/// Logs a non-null error as an error, otherwise prints the result object with Prime31's logging
	/// helper.
	/// </summary>
	private void completionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
		}
		else
		{
			Prime31.Utils.logObject(result);
		}
	}

	/// <summary>
	/// Opens the upgrade menu over this screen and hides the bottom buttons, which Show later
	/// brings back.
	/// </summary>
	private void UpgradeButtonPressed(GameObject a_Sender)
	{
		NGUI_UpgradeMenu.Instance.Show(false);

		m_UpgradesButton.gameObject.SetActive(false);
		m_RestartButton.gameObject.SetActive(false);
		m_MainMenuButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs by name when the panel slide-in finishes. It deactivates the level, then slides the
	/// three result labels in from x -1000, staggered at 0, 0.3 and 0.6 s.
	/// </summary>
	private void TweenResultPanel()
	{
		Game.GUIObserverInstance.DeactivateLevel();
		m_ResultPanel.SetActive(true);
		rd_TweenPosition.Begin(m_RupexLabel.gameObject, 1.0f, new Vector3(-1000.0f, -35.0f, 0.0f), new Vector3(-160.0f, -11.0f, 0.0f), TweenMethod.CircEaseOut, 0.0f);
		rd_TweenPosition.Begin(m_DistanceLabel.gameObject, 1.0f, new Vector3(-1000.0f, -114.0f, 0.0f), new Vector3(-154.0f, -80.0f, 0.0f), TweenMethod.CircEaseOut, 0.3f);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_TotalScoreLabel.gameObject, 1.0f, new Vector3(-1000.0f, -187.0f, 0.0f), new Vector3(-150.0f, -147.0f, -2.0f), TweenMethod.CircEaseOut, 0.6f);
		tween.EventReceiver = gameObject;
	}

	/// <summary>
	/// Turning off the collider stops clicks, and 0.4 alpha dims the button. The matching Enable
	/// methods restore 1.0.
	/// </summary>
	private void DisableFacebookButton()
	{
		NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("FacebookButton", m_FacebookButtonPanel).collider.enabled = false;

		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_FacebookButtonPanel);
		sprite.alpha = 0.4f;
	}

	private void DisableTwitterButton()
	{
		NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("TwitterButton", m_TwitterButtonPanel).collider.enabled = false;

		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_TwitterButtonPanel);
		sprite.alpha = 0.4f;
	}

	/// <summary>
	/// Takes an object parameter so it can subscribe directly to the Twitter login-failed and
	/// request-failed events, letting the player try again.
	/// </summary>
	private void EnableTwitterButton(object anObject)
	{
		NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("TwitterButton", m_TwitterButtonPanel).collider.enabled = true;

		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_TwitterButtonPanel);
		sprite.alpha = 1.0f;
	}

	/// <summary>
	/// Runs when a Twitter request finishes and shows the check mark on the Twitter button.
	/// </summary>
	private void MadeTweet(object anObject)
	{
		NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_TwitterButtonPanel).gameObject.SetActive(true);
	}

	/// <summary>
	/// A non-empty URL means the Facebook dialog completed: this counts toward the sharing
	/// achievement and shows the check mark. An empty string means no post, so the button is
	/// enabled again.
	/// </summary>
	private void PostedOnFacebook(string aString)
	{
		if (aString != string.Empty)
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.SHARETHEJOY);
			NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_FacebookButtonPanel).gameObject.SetActive(true);
		}
		else
		{
			EnableFacebookButton(string.Empty);
		}
	}

	private void EnableFacebookButton(string aString)
	{
		NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("FacebookButton", m_FacebookButtonPanel).collider.enabled = true;

		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_FacebookButtonPanel);
		sprite.alpha = 1.0f;
	}

	private void FacebookButtonPressed(GameObject a_Sender)
	{
		// Reads a_Sender's name, so this handler needs a non-null sender.
		Debug.Log("NGUI_EndScreen.FacebookButtonPressed(" + a_Sender.gameObject.name + ");");
		SocialHandler.PostNewHighscoreOnFacebook();
	}

	private void TwitterButtonPressed(GameObject a_Sender)
	{
		// Passes an empty string to the same method that is subscribed to the Twitter
		// login-succeeded event.
		SocialHandler.PostNewHighscoreOnTwitter(string.Empty);
	}

	/// <summary>
	/// On a new high score it posts the saved high score and slides in the bar and text. It then
	/// shows Twitter and Facebook buttons, or the single share button on the web player. In every
	/// case it slides in the three objective rows, staggered by 0.25 s, and the bottom background,
	/// which calls TweenPlayerMoneyPanelPos when done.
	/// </summary>
	private void TweenBackgroundBars(float delay)
	{
		if (m_NewHighScore)
		{
			PlayserviceAndGamecenterHandler.PostHighscore(SavedStuff.Instance.HighScore);
			m_HighScoreText.SetActive(true);
			m_HighScoreBar.gameObject.SetActive(true);
			rd_TweenPosition.Begin(m_HighScoreBar.gameObject, 0.8f, new Vector3(1000.0f, 120.0f, 0.0f), new Vector3(-276.0f, -20.0f, 0.0f), TweenMethod.CircEaseOut, 0.0f);
			rd_TweenPosition.Begin(m_HighScoreText, 0.8f, new Vector3(1000.0f, -170.0f, 0.0f), new Vector3(170.0f, -170.0f, 0.0f), TweenMethod.CircEaseOut, 0.8f);

			if (!Application.isWebPlayer)
			{
				m_TwitterButtonPanel.SetActive(true);
				rd_TweenPosition.Begin(m_TwitterButtonPanel, 0.75f, new Vector3(1000.0f, 10.0f, 0.0f), new Vector3(575.0f, 0.0f, 0.0f), TweenMethod.CircEaseOut, 1.25f);
				m_FacebookButtonPanel.SetActive(true);
				rd_TweenPosition.Begin(m_FacebookButtonPanel, 0.75f, new Vector3(1000.0f, 10.0f, 0.0f), new Vector3(450.0f, 0.0f, 0.0f), TweenMethod.CircEaseOut, 1.25f);

				// Puts both buttons back to enabled and hides the check marks left from an earlier
				// show.
				EnableFacebookButton(string.Empty);
				EnableTwitterButton(string.Empty);

				NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_TwitterButtonPanel).gameObject.SetActive(false);
				NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_FacebookButtonPanel).gameObject.SetActive(false);
			}
			else
			{
				m_ShareButtonPanel.SetActive(true);
				rd_TweenPosition.Begin(m_ShareButtonPanel, 0.75f, new Vector3(1000.0f, 10.0f, 0.0f), new Vector3(450.0f, 0.0f, 0.0f), TweenMethod.CircEaseOut, 1.25f);
			}
		}

		m_ObjectivePanels[0].TweenBackground(new Vector3(-2000.0f, 0.0f, -1.0f), new Vector3(-492.0f, 0.0f, -1.0f), 0.0f);
		m_ObjectivePanels[1].TweenBackground(new Vector3(-2000.0f, 0.0f, -1.0f), new Vector3(-492.0f, 0.0f, -1.0f), 0.25f);
		m_ObjectivePanels[2].TweenBackground(new Vector3(-2000.0f, 0.0f, -1.0f), new Vector3(-492.0f, 0.0f, -1.0f), 0.5f);

		m_BottomBackground.gameObject.SetActive(true);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_BottomBackground.gameObject, 0.8f, new Vector3(-985.0f, -130.0f, 0.0f), new Vector3(0.0f, -89.0f, 0.0f), TweenMethod.CircEaseOut, 0.25f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenPlayerMoneyPanelPos";
	}

	/// <summary>
	/// Shows the starting, pre-reward money and slides the counter panel in from the right.
	/// </summary>
	private void TweenPlayerMoneyPanelPos()
	{
		m_PlayerMoneyLabel.text = m_PlayerMoney.ToString() + " RX";
		m_PlayerMoneyPanel.SetActive(true);
		rd_TweenPosition.Begin(m_PlayerMoneyPanel.gameObject, 0.8f, new Vector3(990.0f, -180.0f, 0.0f), new Vector3(408.0f, -295.0f, 0.0f), TweenMethod.CircEaseOut, 0.0f);
	}

	/// <summary>
	/// Public because ObjectivePanel calls it by name through a tween whose receiver is found by
	/// the name "NGUI_EndScreen". It adds the int reward stored as user data on the finished
	/// tween's object, so 500 money plus a 150 reward shows "650 RX". It then pulses the label from
	/// 135 down to 90.
	/// </summary>
	public void TweenPlayerMoneyPanelScaling(rd_UITweener a_Sender)
	{
		m_PlayerMoney += (int)NGUI_Utility.GetUserData(a_Sender.gameObject);
		// Same wrap guard as SetObjectivesToShow: an overflowed sum is pinned to int.MaxValue.
		if (m_PlayerMoney < 0)
		{
			m_PlayerMoney = int.MaxValue;
		}
		m_PlayerMoneyLabel.text = m_PlayerMoney.ToString() + " RX";
		rd_TweenScale.Begin(m_PlayerMoneyLabel.gameObject, 0.25f, new Vector3(135.0f, 135.0f, 1.0f), TweenMethod.SineEaseInOut, 0.0f);
		m_PlayerMoneyLabel.gameObject.transform.localScale = new Vector3(126.0f, 126.0f, 1.0f);
		rd_TweenScale.Begin(m_PlayerMoneyLabel.gameObject, 0.3f, new Vector3(90.0f, 90.0f, 1.0f), TweenMethod.SineEaseInOut, 0.25f);
	}

	/// <summary>
	/// The achievement version of the money step. After adding the reward it moves to the next
	/// achievement and, if one remains, chains TweenAwayCurrentAchievement onto the shrink tween.
	/// </summary>
	private void TweenPlayerMoneyPanelScalingFromAchievement(rd_UITweener a_Sender)
	{
		m_PlayerMoney += (int)NGUI_Utility.GetUserData(a_Sender.gameObject);
		if (m_PlayerMoney < 0)
		{
			m_PlayerMoney = int.MaxValue;
		}
		m_PlayerMoneyLabel.text = m_PlayerMoney.ToString() + " RX";
		rd_TweenScale.Begin(m_PlayerMoneyLabel.gameObject, 0.2f, new Vector3(135.0f, 135.0f, 1.0f), TweenMethod.SineEaseInOut, 0.0f);
		m_PlayerMoneyLabel.gameObject.transform.localScale = new Vector3(126.0f, 126.0f, 1.0f);
		rd_TweenScale tween = rd_TweenScale.Begin(m_PlayerMoneyLabel.gameObject, 0.3f, new Vector3(90.0f, 90.0f, 1.0f), TweenMethod.SineEaseInOut, 0.25f);

		m_CurrentAchievementIndex++;
		if (m_CurrentAchievements.Count > m_CurrentAchievementIndex)
		{
			tween.EventReceiver = gameObject;
			tween.CallWhenFinished += "TweenAwayCurrentAchievement";
		}
	}

	/// <summary>
	/// Slides the achievement background in from x -1000 after a_Delay plus 0.5 s, then shows the
	/// first description.
	/// </summary>
	private void TweenAchievementBackground(float a_Delay)
	{
		m_AchievementBackground.gameObject.SetActive(true);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_AchievementBackground.gameObject, 0.6f, new Vector3(-1000.0f, 0.5f, 0.0f), new Vector3(0.0f, 0.5f, 0.0f), TweenMethod.SineEaseInOut, a_Delay + 0.5f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenAchievementDescription";
	}

	/// <summary>
	/// Reads the entry at the current index. A positive Reward is money. Zero or a negative value
	/// is negated and cast to PlayerAvataretards, and that enum name is shown, so a Reward of -2
	/// shows the name of enum value 2.
	/// </summary>
	private void TweenAchievementDescription()
	{
		m_AchievementDescription.text = m_CurrentAchievements[m_CurrentAchievementIndex].Description;

		if (m_CurrentAchievements[m_CurrentAchievementIndex].Reward > 0)
		{
			tweeningMoney = true;
			m_RewardLabel.text = m_CurrentAchievements[m_CurrentAchievementIndex].Reward + " RX";
		}
		else
		{
			tweeningMoney = false;
			m_RewardLabel.text = ((PlayerAvataretards)(-m_CurrentAchievements[m_CurrentAchievementIndex].Reward)).ToString() + " available for bailout";
		}

		m_AchievementDescription.gameObject.SetActive(true);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_AchievementDescription.gameObject, 0.5f, new Vector3(-1200.0f, 0.0f, -3.0f), new Vector3(-276.0f, 0.0f, -3.0f), TweenMethod.SineEaseInOut, 0.25f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenAchievementRewardScale";
	}

	/// <summary>
	/// The cup and reward label both grow from 0.01 scale. The label grows to 130 for money or 70
	/// for the longer enum text, then TweenAchievementRewardPosition runs.
	/// </summary>
	private void TweenAchievementRewardScale()
	{
		m_CupSprite.gameObject.SetActive(true);
		m_RewardPanel.SetActive(true);
		m_CupSprite.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		rd_TweenScale.Begin(m_CupSprite.gameObject, 0.5f, new Vector3(167.0f, 127.0f, 1.0f), TweenMethod.CubicEaseOut, 0.0f);

		m_RewardLabel.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		float desiredPoints = tweeningMoney ? 130.0f : 70.0f;
		m_RewardLabel.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		m_RewardLabel.alpha = 1.0f;
		m_RewardLabel.gameObject.SetActive(true);
		rd_TweenScale tween = rd_TweenScale.Begin(m_RewardLabel.gameObject, 1.0f, new Vector3(desiredPoints, desiredPoints, 1.0f), TweenMethod.CubicEaseOut, 0.5f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenAchievementRewardPosition";
	}

	/// <summary>
	/// Plays the panel's clip and fades the reward label to transparent. On the money path the
	/// index moves on later, in TweenPlayerMoneyPanelScalingFromAchievement; otherwise it moves on
	/// here. Either way the index advances once per achievement.
	/// </summary>
	private void TweenAchievementRewardPosition()
	{
		AudioSource audioSource = m_AchievementPanel.GetComponent<AudioSource>();
		audioSource.PlayOneShot(audioSource.clip);

		rd_TweenColor tween = rd_TweenColor.Begin(m_RewardLabel.gameObject, tweeningMoney ? 1.0f : 1.25f, new Color(m_RewardLabel.color.r, m_RewardLabel.color.g, m_RewardLabel.color.b, 0.0f), TweenMethod.CircEaseInOut, 0.0f);

		if (tweeningMoney)
		{
			tween.EventReceiver = gameObject;
			NGUI_Utility.SetUserData(tween.gameObject, m_CurrentAchievements[m_CurrentAchievementIndex].Reward);
			tween.CallWhenFinished = "TweenPlayerMoneyPanelScalingFromAchievement";
		}
		else
		{
			m_CurrentAchievementIndex++;
			if (m_CurrentAchievements.Count > m_CurrentAchievementIndex)
			{
				tween.EventReceiver = gameObject;
				tween.CallWhenFinished += "TweenAwayCurrentAchievement";
			}
		}
	}

	/// <summary>
	/// Shrinks the cup and slides the description off to the right. Then
	/// TweenAchievementDescription shows the entry at the index already advanced by the previous
	/// step.
	/// </summary>
	private void TweenAwayCurrentAchievement()
	{
		rd_TweenScale.Begin(m_CupSprite.gameObject, 0.75f, new Vector3(0.01f, 0.01f, 1.0f), TweenMethod.CubicEaseOut, 0.0f);
		rd_TweenPosition tween = rd_TweenPosition.Begin(m_AchievementDescription.gameObject, 0.5f, new Vector3(-276.0f, 0.0f, -3.0f), new Vector3(1200.0f, 0.0f, -3.0f), TweenMethod.SineEaseInOut, 0.25f);
		tween.EventReceiver = gameObject;
		tween.CallWhenFinished = "TweenAchievementDescription";
	}

	/// <summary>
	/// Slides the restart, main menu and upgrades panels in from the right, all starting after the
	/// same delay.
	/// </summary>
	private void TweenBottomButtonsAfter(float a_Delay)
	{
		m_RestartPanel.SetActive(true);
		m_MainMenuPanel.SetActive(true);
		m_UpgradesPanel.SetActive(true);
		rd_TweenPosition.Begin(m_RestartPanel, 0.75f, new Vector3(855.0f, -400.0f, -2.0f), new Vector3(-225.0f, -400.0f, -2.0f), TweenMethod.SineEaseInOut, a_Delay);
		rd_TweenPosition.Begin(m_MainMenuPanel, 0.75f, new Vector3(875.0f, -196.0f, -2.0f), new Vector3(214.0f, -196.0f, -2.0f), TweenMethod.SineEaseInOut, a_Delay);    
		rd_TweenPosition.Begin(m_UpgradesPanel, 0.75f, new Vector3(875.0f, -196.0f, -2.0f), new Vector3(-257.0f, -251.0f, -2.0f), TweenMethod.SineEaseInOut, a_Delay);
	}

	/// <summary>
	/// Runs TweenBottomButtonsAfter with a fixed 0.25 s delay.
	/// </summary>
	private void TweenBottomButtonsNaow()
	{
		TweenBottomButtonsAfter(0.25f);
	}

	/// <summary>
	/// One objective row. Its widgets are found by name under the row root, and its animation runs
	/// as OnComplete steps: background, description, check mark, then reward and, if there is a
	/// next objective, the swap to it. The delay passed to TweenBackground is stored and reused at
	/// each step, so each row keeps its stagger.
	/// </summary>
	private class ObjectivePanel
	{
		private UISprite m_Background;
		private UISprite m_GreenCheck;
		private UISprite m_RedCheck;
		private UISprite m_YellowCheck;
		private UILabel m_RewardLabel;
		private UILabel m_Description;
		private UILabel m_NewDescription;
		private GameObject m_Root;
		private ObjectiveHandler.GUIObjectiveData m_GUIObjectiveData;
		/// <summary>
		/// Row stagger in seconds, set by TweenBackground and added to later tween delays.
		/// </summary>
		private float m_Delay;

		public ObjectivePanel(GameObject a_Parent, string a_RootName)
		{
			m_Root = NGUI_Utility.FindChildObjectIncludeInactive(a_Parent, a_RootName);
			m_RewardLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("RewardLabel", m_Root);
			m_Description = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("Description", m_Root);
			m_NewDescription = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("NewDescription", m_Root);
			m_Background = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_Root);
			m_GreenCheck = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("GreenCheck", m_Root);
			m_RedCheck = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("RedCheck", m_Root);
			m_YellowCheck = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("YellowCheck", m_Root);
		}

		public void SetRootPosition(Vector3 aPosition)
		{
			m_Root.transform.localPosition = aPosition;
		}

		/// <summary>
		/// Stores the stagger delay and activates the row. When the background slide ends,
		/// TweenDescription runs.
		/// </summary>
		public void TweenBackground(Vector3 a_From, Vector3 a_To, float a_Delay)
		{
			m_Delay = a_Delay;
			m_Root.SetActive(true);
			m_Background.gameObject.SetActive(true);
			rd_TweenPosition.Begin(m_Background.gameObject, 0.75f, a_From, a_To, TweenMethod.CircEaseOut, a_Delay);
			rd_TweenPosition tween = rd_TweenPosition.Begin(m_Background.gameObject, 0.75f, a_From, a_To, TweenMethod.CircEaseOut, a_Delay);
			tween.OnComplete += TweenDescription;
		}

		public void SetGUIObjectiveData(ObjectiveHandler.GUIObjectiveData a_GUIObjectiveData)
		{
			m_GUIObjectiveData = a_GUIObjectiveData;
		}

		public ObjectiveHandler.GUIObjectiveData GetObjectiveData()
		{
			return m_GUIObjectiveData;
		}

		/// <summary>
		/// Shows the current objective's text, sliding it from x -1370 to -440 after the row's
		/// delay.
		/// </summary>
		private void TweenDescription(GameObject a_Sender)
		{
			m_Description.text = m_GUIObjectiveData.CurrentObjective.Description;
			m_Description.gameObject.SetActive(true);
			rd_TweenPosition tween = rd_TweenPosition.Begin(m_Description.gameObject, 0.8f, new Vector3(-1370.0f, -125.0f, -3.0f), new Vector3(-440.0f, -125.0f, -3.0f), TweenMethod.CircEaseOut, m_Delay);
			tween.OnComplete += TweenCheckSprite;
		}

		/// <summary>
		/// A completed objective gets a green tint and a green check that bounces up from 0.01
		/// scale, then TweenReward runs. Otherwise the text tints red, a red check appears, and the
		/// row's chain stops there.
		/// </summary>
		private void TweenCheckSprite(GameObject a_Sender)
		{
			bool isCompleted = m_GUIObjectiveData.CurrentObjective.Completed;
			if (isCompleted)
			{
				// The check is put back at y -25 because TweenAwayCurrentObjective may have left
				// it lower during an earlier show.
				m_GreenCheck.gameObject.transform.localPosition = new Vector3(300.0f, -25.0f, 0.0f);
				rd_TweenColor.Begin(m_Description.gameObject, 0.7f, Color.green);
				m_GreenCheck.gameObject.SetActive(true);
				m_GreenCheck.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
				rd_TweenScale tShrink = rd_TweenScale.Begin(m_GreenCheck.gameObject, 0.6f, new Vector3(133.0f, 97.0f, 1.0f), TweenMethod.BounceEaseOut, m_Delay);
				tShrink.OnComplete += TweenReward;
			}
			else
			{
				rd_TweenColor.Begin(m_Description.gameObject, 0.7f, Color.red);
				m_RedCheck.gameObject.SetActive(true);
				m_RedCheck.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
				rd_TweenScale tShrink = rd_TweenScale.Begin(m_RedCheck.gameObject, 0.6f, new Vector3(106.0f, 114.0f, 1.0f), TweenMethod.BounceEaseOut, m_Delay);
			}
		}

		/// <summary>
		/// Plays the row's clip and shows the reward cut to an int as "+N RX". The scale bounce and
		/// the fade both start after the delay plus 0.75 s. The fade carries the reward as user
		/// data to TweenPlayerMoneyPanelScaling, and chains TweenAwayCurrentObjective only if a
		/// next objective exists.
		/// </summary>
		private void TweenReward(GameObject a_Sender)
		{
			AudioSource audioSource = m_Root.GetComponent<AudioSource>();
			audioSource.PlayOneShot(audioSource.clip);
			m_RewardLabel.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
			m_RewardLabel.alpha = 1.0f;
			m_RewardLabel.gameObject.SetActive(true);
			m_RewardLabel.text = "+" + (int)m_GUIObjectiveData.CurrentObjective.Reward + " RX";
			rd_TweenScale itShrinks = rd_TweenScale.Begin(m_RewardLabel.gameObject, 0.8f, new Vector3(140.0f, 140.0f, 1.0f), TweenMethod.BounceEaseOut, m_Delay + 0.75f);
			rd_TweenColor tween = rd_TweenColor.Begin(m_RewardLabel.gameObject, 1.5f, new Color(m_RewardLabel.color.r, m_RewardLabel.color.g, m_RewardLabel.color.b, 0.0f), TweenMethod.CircEaseInOut, m_Delay + 0.75f);
			NGUI_Utility.SetUserData(tween.gameObject, (int)m_GUIObjectiveData.CurrentObjective.Reward);
			// GameObject.Find only finds active objects. The end screen is active throughout the
			// show, which lets this receiver be found.
			tween.EventReceiver = GameObject.Find("NGUI_EndScreen");
			tween.CallWhenFinished = "TweenPlayerMoneyPanelScaling";
			if (m_GUIObjectiveData.NextObjective != null)
			{
				tween.OnComplete += TweenAwayCurrentObjective;
			}
		}

		/// <summary>
		/// Drops the finished description from y -125 to -210, moves the green check down with it
		/// and shrinks it. TweenNextObjective runs once the description has moved.
		/// </summary>
		private void TweenAwayCurrentObjective(GameObject a_Sender)
		{
			rd_TweenPosition tTweenDescriptionAway = rd_TweenPosition.Begin(m_Description.gameObject, 0.8f, new Vector3(-440.0f, -125.0f, -3.0f), new Vector3(-440.0f, -210.0f, -3.0f), TweenMethod.CircEaseOut, m_Delay + 0.6f);
			rd_TweenPosition.Begin(m_GreenCheck.gameObject, 0.8f, new Vector3(300.0f, -25.0f, 0.0f), new Vector3(300.0f, -115.0f, 0.0f), TweenMethod.CircEaseOut, m_Delay + 0.6f);
			rd_TweenScale.Begin(m_GreenCheck.gameObject, 0.8f, new Vector3(79.8f, 58.2f, 1.0f), TweenMethod.BounceEaseIn, m_Delay);
			tTweenDescriptionAway.OnComplete += TweenNextObjective;
		}

		/// <summary>
		/// Slides the next objective's text into the spot the old one left. Its color ping-pongs
		/// between white and yellow, and a yellow check grows beside it.
		/// </summary>
		private void TweenNextObjective(GameObject a_Sender)
		{
			m_NewDescription.gameObject.SetActive(true);
			m_NewDescription.text = m_GUIObjectiveData.NextObjective.Description;
			m_NewDescription.color = Color.white;
			rd_TweenColor colorOfSpawn = rd_TweenColor.Begin(m_NewDescription.gameObject, 0.75f, Color.yellow, TweenMethod.Linear, 0.0f, TweenStyle.PingPong);
			rd_TweenPosition tTweenDescription = rd_TweenPosition.Begin(m_NewDescription.gameObject, 0.7f, new Vector3(-1370.0f, -125.0f, -3.0f), new Vector3(-440.0f, -125.0f, -3.0f), TweenMethod.CircEaseOut, 0.05f);
			m_YellowCheck.gameObject.SetActive(true);
			m_YellowCheck.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
			rd_TweenScale tGrow = rd_TweenScale.Begin(m_YellowCheck.gameObject, 0.6f, new Vector3(37.0f, 103.0f, 1.0f), TweenMethod.BounceEaseOut, m_Delay);
		}

		/// <summary>
		/// Destroys every tweener in the row, deactivates its widgets, and resets the description
		/// color that TweenCheckSprite tinted green or red.
		/// </summary>
		public void HideWidgets()
		{
			rd_UITweener[] animations = m_Root.gameObject.GetComponentsInChildren<rd_UITweener>(true);
			for (int i = 0; i < animations.Length; i++)
			{
				GameObject.Destroy(animations[i]);
			}
			m_Root.SetActive(false);
			m_RewardLabel.gameObject.SetActive(false);
			m_Background.gameObject.SetActive(false);
			m_Description.gameObject.SetActive(false);
			m_GreenCheck.gameObject.SetActive(false);
			m_RedCheck.gameObject.SetActive(false);
			m_YellowCheck.gameObject.SetActive(false);
			m_NewDescription.gameObject.SetActive(false);
			m_Description.color = Color.white;
		}
	}
}
