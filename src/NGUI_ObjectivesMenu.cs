/*
 * Drives the objectives screen. Start looks up every widget once under the "NGUI_ObjectivesMenu"
 * root, builds one AchievementEntry per draggable item in the achievement grid and three
 * ObjectiveEntry rows, wires the buttons, then deactivates itself. Show reads the saved high
 * score, pads it for the label, fills the objective and achievement rows from their observers, and
 * subscribes to Facebook and Twitter events outside the web player. Hide removes those
 * subscriptions, clears the check marks and returns to the in-game HUD. While the menu is visible,
 * Update closes it on Escape and rescales the panel width to the screen's aspect ratio each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUI_ObjectivesMenu : MonoBehaviour
{
	/// <summary>
	/// Wraps one achievement row in the grid; the constructor caches its title, cup sprite and
	/// next-step label, and SetEntry restyles them for one achievement.
	/// </summary>
	private class AchievementEntry
	{
		public AchievementEntry(GameObject a_Root)
		{
			m_Root = a_Root;
			m_AchievementTitle = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("AchievementNameLabel", m_Root);
			m_CupSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("BackgroundSprite", m_Root);
			m_NextStepLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("NextStepLabel", m_Root);
			
			m_AchievementTitle.effectDistance = new Vector2(2.4f, 2.4f);
			m_NextStepLabel.effectDistance = new Vector2(3.0f, 3.0f);
			
			// Adds to the label's current scale rather than replacing it, so a scale of (1,1,1)
			// becomes (3,3,1).
			m_NextStepLabel.gameObject.transform.localScale += new Vector3(2,2,0);
		}
		
		/// <summary>
		/// Picks one of three looks from CurrentReward: -2 tints the cup red at 0.75 alpha and
		/// hides the next-step label; -1 shows a white cup with progress text, such as "Next: 3/10"
		/// for value 3 and goal 10; any other value shows a green cup with the completion text.
		/// </summary>
		public void SetEntry(AchievementHandler.ObjectivesGUIAchievementData anAchievement)
		{
			// Re-enabled first because the -2 branch disables it and the same entries are refilled
			// on every Show.
			m_NextStepLabel.enabled = true;
			
			if(anAchievement.CurrentReward == -2)
			{
				m_CupSprite.color = Color.red;
				m_CupSprite.alpha = 0.75f;
				m_NextStepLabel.enabled = false;
			}
			else if(anAchievement.CurrentReward == -1)
			{
				m_CupSprite.alpha = 1.0f;
				m_CupSprite.color = Color.white;
				m_NextStepLabel.text = "Next: " + anAchievement.CurrentValue + "/" + anAchievement.CurrentGoal; 
			}
			else
			{
				m_CupSprite.alpha = 1.0f;
				m_CupSprite.color = Color.green;
				m_NextStepLabel.text = "Fully Completed!"; 
			}
			
			m_AchievementTitle.shrinkToFit = false;
			m_AchievementTitle.text = anAchievement.CompletedDescription;
			
			// Activating the row here makes it visible once it has been filled.
			m_Root.SetActive(true);
		}
		
		GameObject m_Root;
		UILabel m_AchievementTitle;
		UISprite m_CupSprite;
		UILabel m_NextStepLabel;
	}
	
	/// <summary>
	/// Wraps one objective row found by name under the objectives panel; SetEntry overwrites its
	/// description and reward text.
	/// </summary>
	private class ObjectiveEntry
	{
		public ObjectiveEntry(GameObject a_Parent, string a_RootName)
		{
			m_Root = NGUI_Utility.FindChildObjectIncludeInactive(a_Parent, a_RootName);
			m_ObjectiveDescription = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("ObjectiveLabel", m_Root);
			m_ObjectiveReward = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("RewardLabel", m_Root);
			
		}
		
		public void SetEntry(string a_Description, int a_Reward)
		{
			m_ObjectiveDescription.text = a_Description;
			// A reward of 250 reads "Reward: 250 RX".
			m_ObjectiveReward.text = "Reward: " + a_Reward + " RX";
		}
		
		GameObject m_Root;
		UILabel m_ObjectiveDescription;
		UILabel m_ObjectiveReward;
	}
	

	/// <summary>
	/// UpdateScaleWildth stretches this panel's x scale every frame.
	/// </summary>
	public GameObject m_Panel;
	
	UIRoot m_Root;

	UIButtonComponent m_ExitButton;
    GameObject m_BackgroundPanel;
	
	UIButtonComponent m_TwitterButton;
	UIButtonComponent m_FacebookButton;
	UIButtonComponent m_ShareButton;
	UIButtonComponent m_LeaderBoardButton;
	UIButtonComponent m_AchievementsButton;
	
	int m_HighScore;
	UILabel m_HighScoreLabel;
	
	IList<AchievementEntry> m_Achievements = new List<AchievementEntry>();
	GameObject m_AchievementPanel;
	UIGrid m_AchievementsGrid;
	
	IList<ObjectiveEntry> m_Objectives = new List<ObjectiveEntry>();
	GameObject m_ObjectivesPanel;
	UIScrollBar m_ScrollBar;
	
	/// <summary>
	/// Height-to-width ratio at which the panel keeps an x scale of 1.
	/// </summary>
	public float m_fReferenceRatio = 1.4257812f;
	
	/// <summary>
	/// Set in Awake so other code can reach the menu through Instance; the instance that awakens
	/// last replaces any earlier one.
	/// </summary>
	private static NGUI_ObjectivesMenu m_Instance = null;
    public static NGUI_ObjectivesMenu Instance
    {
        get
        {
            return m_Instance;
        }
    }
	
	void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// Show and Hide use the widgets found here, so Start must run before either is called. Ending
	/// with SetActive(false) keeps the menu hidden and stops Update until Show is called.
	/// </summary>
	void Start ()
	{
		m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_ObjectivesMenu");
		m_BackgroundPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "BackgroundPanel");
		
		m_TwitterButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("TwitterButton", m_Root.gameObject);
		m_FacebookButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("FacebookButton", m_Root.gameObject);
		m_ShareButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ShareButton", m_Root.gameObject);
		m_LeaderBoardButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("LeaderboardButton", m_Root.gameObject);
		m_AchievementsButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("AchievementsButton", m_Root.gameObject);
		
		m_TwitterButton.AddCallback(TwitterButtonPressed);
		// The share button, used in the web player, runs the same Facebook posting handler.
		m_ShareButton.AddCallback(FacebookButtonPressed);
		m_FacebookButton.AddCallback(FacebookButtonPressed);
		m_LeaderBoardButton.AddCallback(LeaderboardButtonPressed);
		m_AchievementsButton.AddCallback(AchievementsButtonPressed);
		
		// Social buttons start hidden; Show decides which ones appear.
		m_TwitterButton.gameObject.SetActive(false);
		m_FacebookButton.gameObject.SetActive(false);
		m_ShareButton.gameObject.SetActive(false);
		
		m_HighScoreLabel = NGUI_Utility.FindWidgetIncludeInactive<UILabel>("HighScoreLabel", m_Root.gameObject);
		
		m_ExitButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ExitButton", m_Root.gameObject);
		m_ExitButton.AddCallback(Hide);
		
		m_AchievementPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "AchievementPanel");
		m_AchievementsGrid = NGUI_Utility.FindWidgetIncludeInactive<UIGrid>("Grid", m_AchievementPanel);
		
		// Every UIDragPanelContents under the grid becomes one achievement row, so the row count
		// equals the number of such items.
		UIDragPanelContents[] achievementsList = NGUI_Utility.FindWidgetsIncludeInactive<UIDragPanelContents>(m_AchievementsGrid.gameObject);

		for(int i = 0; i < achievementsList.Length; ++i)
		{
			m_Achievements.Add(new AchievementEntry(achievementsList[i].gameObject));
		}
		
		m_ObjectivesPanel = NGUI_Utility.FindChildObjectIncludeInactive(m_Root.gameObject, "ObjectivesPanel");

		// Exactly three objective rows, named ObjectivesEntry_1 to ObjectivesEntry_3.
		for(int i = 0; i < 3; ++i)
		{
			m_Objectives.Add(new ObjectiveEntry(m_ObjectivesPanel, "ObjectivesEntry_"+(i+1)));
		}

		// In the web player these two buttons are hidden here, and nothing in this class shows
		// them again.
		if (Application.isWebPlayer)
		{
			m_AchievementsButton.gameObject.SetActive(false);
			m_LeaderBoardButton.gameObject.SetActive(false);
		}
		
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		m_HighScore = SavedStuff.Instance.GetHighScore();
		// Sharing buttons appear only once the high score is above zero. Outside the web player
		// the Twitter and Facebook buttons are used; inside it, the single share button.
		bool shouldDisplayButton = (m_HighScore > 0);
		
		if(!Application.isWebPlayer)
		{
			m_TwitterButton.gameObject.SetActive(shouldDisplayButton);
			m_FacebookButton.gameObject.SetActive(shouldDisplayButton);
			// Resets both buttons to clickable and fully opaque in case an earlier attempt left
			// them dimmed.
			EnableTwitterButton(null);
			EnableFacebookButton(null);
		}
		else
		{
			m_ShareButton.gameObject.SetActive(shouldDisplayButton);
		}
		
		// Left-pads the score with zeros to 13 characters: 4321 gives nine zeros then 4321. A
		// score of 13 or more digits gets no padding because paddingLength is zero or negative.
		m_HighScoreLabel.text = string.Empty;
		string score = m_HighScore.ToString();
		int paddingLength = 13 - score.Length;
		for(int i = 0; i < paddingLength; ++i)
			m_HighScoreLabel.text += "0";
		
		m_HighScoreLabel.text += score;

		SetupObjectives();
		SetupAchievements();
		
		m_BackgroundPanel.SetActive(true);
		
		// Each += here is matched by a -= in Hide; calling Show twice without Hide in between
		// would subscribe the handlers twice.
		if (!Application.isWebPlayer)
		{
			FacebookManager.dialogCompletedWithUrlEvent += PostedOnFacebook;
	
			// A successful login posts the high score straight away. A failed login or failed
			// request re-enables the Twitter button, and a finished request shows the check mark.
			TwitterManager.loginSucceededEvent += SocialHandler.PostHighscoreOnTwitter;
			TwitterManager.loginFailedEvent += EnableTwitterButton;
			TwitterManager.requestDidFinishEvent += MadeTweet;
			TwitterManager.requestDidFailEvent += EnableTwitterButton;
		}
	}
	
	/// <summary>
	/// Also used as the exit button callback and by Escape; a_Sender is not read, so null is
	/// accepted.
	/// </summary>
	public void Hide(GameObject a_Sender)
	{
		gameObject.SetActive(false);
		m_BackgroundPanel.SetActive(false);
		NGUI_InGameHud.Instance.Show();

		if (!Application.isWebPlayer)
		{
			FacebookManager.dialogCompletedWithUrlEvent -= PostedOnFacebook;
	
			TwitterManager.loginSucceededEvent -= SocialHandler.PostHighscoreOnTwitter;
			TwitterManager.loginFailedEvent -= EnableTwitterButton;
			TwitterManager.requestDidFinishEvent -= MadeTweet;
			TwitterManager.requestDidFailEvent -= EnableTwitterButton;
		}
		
		// Check marks are hidden so the next Show starts without them.
		UISprite facebookCheckSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_FacebookButton.gameObject);
		facebookCheckSprite.gameObject.SetActive(false);
		
		UISprite twitterCheckSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_TwitterButton.gameObject);
		twitterCheckSprite.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// Update only runs while the menu is active, so Escape only closes a menu that is shown.
		if(Input.GetKeyUp(KeyCode.Escape))
			Hide(null);
		
		UpdateScaleWildth();
	}
	
	/// <summary>
	/// Sets only the x scale. With height/width equal to m_fReferenceRatio the scale is 1; a taller
	/// screen with ratio 2 gives about 0.71.
	/// </summary>
	void UpdateScaleWildth()
	{
		float heightToWidth = (float)Screen.height / Screen.width;
		
		Vector3 scale = m_Panel.transform.localScale;
		scale.x = m_fReferenceRatio / heightToWidth;
		m_Panel.transform.localScale = scale;
	}

	/// <summary>
	/// Fills rows in order from the active objectives and expects at most three, one per row; rows
	/// past the active count keep their earlier text.
	/// </summary>
	void SetupObjectives()
	{
		IList<ObjectiveHandler.GUIObjectiveData> active = ObjectiveHandler.ObjectiveGUIObserver.GetActiveObjectives();
	
		for(int i = 0; i < active.Count; ++i)
		{
			// Mathf.RoundToInt rounds halves to even, so a reward of 12.5 shows as 12.
			m_Objectives[i].SetEntry(active[i].CurrentObjective.Description, Mathf.RoundToInt(active[i].CurrentObjective.Reward));
		}
	}
	
	/// <summary>
	/// Fills achievement rows by index, so the number of completed achievements must not exceed the
	/// number of grid rows.
	/// </summary>
	void SetupAchievements()
	{
		List <AchievementHandler.ObjectivesGUIAchievementData> completedAchievements = AchievementHandler.AchievementGUIObserver.GetCompletedAchievements();

		for(int i = 0; i < completedAchievements.Count; ++i)
		{
			m_Achievements[i].SetEntry(completedAchievements[i]);
		}
	}
	
	/// <summary>
	/// Turning off the collider makes the button unclickable, and the 0.4 background alpha dims it;
	/// EnableFacebookButton undoes both.
	/// </summary>
	void DisableFacebookButton()
	{
		m_FacebookButton.collider.enabled = false;
		
		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_FacebookButton.gameObject);
		sprite.alpha = 0.4f;
	}
	
	void DisableTwitterButton()
	{
		m_TwitterButton.collider.enabled = false;
		
		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_TwitterButton.gameObject);
		sprite.alpha = 0.4f;
	}
	
	/// <summary>
	/// The object parameter lets this serve as a Twitter failure handler; its value is ignored.
	/// </summary>
	void EnableTwitterButton(object anObject)
	{
		m_TwitterButton.collider.enabled = true;
		
		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_TwitterButton.gameObject);
		sprite.alpha = 1.0f;
	}
	
	/// <summary>
	/// Takes a string to match the Facebook callback shape; the value is ignored.
	/// </summary>
	void EnableFacebookButton(string aString)
	{
		m_FacebookButton.collider.enabled = true;
		
		UISprite sprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Background", m_FacebookButton.gameObject);
		sprite.alpha = 1.0f;
	}

	void FacebookButtonPressed(GameObject a_Sender)
	{
		Debug.Log ("NGUI_ObjectivesMenu.FacebookButtonPressed(" + a_Sender.gameObject.name + ");");
		SocialHandler.PostHighscoreOnFacebook();
	}
	
	void TwitterButtonPressed(GameObject a_Sender)
	{
		SocialHandler.PostHighscoreOnTwitter(string.Empty);
	}
	
	/// <summary>
	/// Shows the Twitter check mark when a request finishes; Hide hides it again.
	/// </summary>
	void MadeTweet(object anObject)
	{
		UISprite checkSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_TwitterButton.gameObject);
		checkSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// A non-empty string from the dialog counts as a share: it increments the SHARETHEJOY
	/// achievement and shows the check mark. An empty one re-enables the Facebook button instead.
	/// </summary>
	void PostedOnFacebook(string aString)
	{
		if(aString != string.Empty)
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.SHARETHEJOY);
			UISprite checkSprite = NGUI_Utility.FindWidgetIncludeInactive<UISprite>("Check", m_FacebookButton.gameObject);
			checkSprite.gameObject.SetActive(true);
		}
		else
		{
			EnableFacebookButton(string.Empty);
		}
	}
	
	void LeaderboardButtonPressed(GameObject a_Sender)
	{
		PlayserviceAndGamecenterHandler.ShowLeaderboards();
	}
	
	void AchievementsButtonPressed(GameObject a_Sender)
	{
		PlayserviceAndGamecenterHandler.ShowAchievements();
	}
}
