/*
 * Owns a single AchievementHandler created on first access, which builds one Achievement per entry
 * of a fixed type list and serves both gameplay and GUI code. Gameplay code gets the achievements
 * as player observers through CurrentAchievements and later calls CheckForCompletedAchievement to
 * pay out finished steps, advance them, save progress and tell registered GUI observers what was
 * completed. GetCompletedAchievements builds a sorted summary for the objectives screen.
 * LoadCurrentAchievement must run before any of these, since the achievement list starts empty.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementHandler : IAchievementGUIObserver, ISubject
{
	// Sorting
	public class SortAchievementData : IComparer<ObjectivesGUIAchievementData> 
	{
	    /// <summary>
	    /// Orders by CurrentReward descending, then index ascending; with the codes set in
	    /// GetCompletedAchievements, fully completed rows (0) come first, then started ones (-1),
	    /// then never-completed ones (-2), each group in type-list order.
	    /// </summary>
	    public int Compare(ObjectivesGUIAchievementData a, ObjectivesGUIAchievementData b)
	    {
	    		if (a.CurrentReward < b.CurrentReward)
	    			return 1;
	    		else if (a.CurrentReward > b.CurrentReward)
	    			return -1;
	    		
	    		if (a.index > b.index)
	    			return 1;
	    		else if (a.index < b.index)
	    			return -1;
	    			
				return 0;
	    }
	}
	
	// Utility Classes
	public class ObjectivesGUIAchievementData
	{
		public string CompletedDescription;
		public int CurrentReward;
		public int CurrentGoal;
		public int CurrentValue;
		
		public int index;
	}
	
	public class GUIAchievementData
	{	
		private string m_Description = string.Empty;
		private int m_Reward = 0;
		
		public GUIAchievementData( string a_Description, int a_Reward )
		{
			this.m_Description = a_Description;
			this.m_Reward = a_Reward;
		}
		
		public string Description
		{
			get { return this.m_Description; }
		}
		
		public int Reward
		{
			get { return this.m_Reward; }
		}
	}
	
	// Variables.
	private SavedStringEntry m_SavedEntry;
	/// <summary>
	/// The order of these IDs fixes the order of the achievements and so the index tiebreak used
	/// when sorting for the GUI.
	/// </summary>
	private string[] m_AchievementTypes = new string[]{ "Run", "Collect", "Dash", "Jump", "AirDash", "Evade", "Destroy",
	"Use:EnergyDrink", "Use:Magnet", "Slide", "Dive", "FullyUpgrade:Dash",
	"FullyUpgrade:Dive", "FullyUpgrade:Kite", "FullyUpgrade:EnergyDrink", "FullyUpgrade:Magnet",
	"FullyUpgrade:Bonus", "FullyUpgrade:All", "Unlock1", "Unlock2", "Unlock3", "Unlock4" };
	
	private List<Achievement> m_CurrentAchievements = new List<Achievement>();
	
	private IList<IGUIAchievementObserver> m_GUIObservers = new List<IGUIAchievementObserver>();
	
	// A singleton instance.
	private static AchievementHandler m_Instance = null;
	
	// ISubject methods.
	void ISubject.RegisterObserver( IObserver a_Observer )
	{
		// The observer must implement IGUIAchievementObserver; otherwise the as cast stores a null
		// entry in the list.
		this.m_GUIObservers.Add( a_Observer as IGUIAchievementObserver );
	}
	
	List<ObjectivesGUIAchievementData> IAchievementGUIObserver.GetCompletedAchievements()
	{
		List<ObjectivesGUIAchievementData> objectives = new List<ObjectivesGUIAchievementData>();
		
		for( int i = 0; i < this.m_CurrentAchievements.Count; ++i )
		{
			ObjectivesGUIAchievementData data = new ObjectivesGUIAchievementData();
			
			data.index = i;
			
			int step = this.m_CurrentAchievements[i].GetCurrentStep();
			
			// Step 0 means no step has been finished yet, so there is no previous target to
			// describe.
			if( step != 0 )
			{
				// Describes the last finished step with the target of step - 1; e.g. if
				// GetGoalForStep gave 100, 500, 1000 for steps 0, 1, 2, step 2 shows 500.
				data.CompletedDescription = this.m_CurrentAchievements[i].Template.Description.Replace(" X ", " " + this.m_CurrentAchievements[i].Template.Goal.GetGoalForStep(step - 1) + " ");
				
				if( this.m_CurrentAchievements[i].FullyCompleted == false )
				{
					data.CurrentValue = this.m_CurrentAchievements[i].Template.Goal.CurrentValue;
					data.CurrentGoal = this.m_CurrentAchievements[i].Template.Goal.GetGoalForStep(step);
					data.CurrentReward = -1;
				}
				else
				{
					data.CurrentReward = 0;
				}
			}
			else
			{
				data.CurrentValue = this.m_CurrentAchievements[i].Template.Goal.CurrentValue;
				data.CurrentGoal = this.m_CurrentAchievements[i].Template.Goal.GetGoalForStep(0);
				
				// For an untouched achievement the X becomes a progress fraction, e.g. "Run
				// 120/500 meters".
				data.CompletedDescription = this.m_CurrentAchievements[i].Template.Description.Replace(" X ", " " + data.CurrentValue + "/" + data.CurrentGoal + " ");
				
				data.CurrentReward = -2;
			}
			
			objectives.Add( data );				
		}
		
		// The 0, -1 and -2 values in CurrentReward act as sort keys here, not payouts.
		objectives.Sort( new SortAchievementData() );

			
		return objectives;
	}
	
	// Properties.
	public List<IAchievementPlayerObserver> CurrentAchievements
	{
		get
		{
			// Builds a new list on each access, so callers can't change the handler's own list,
			// though the Achievement objects in it are the same ones.
			List<IAchievementPlayerObserver> observers = new List<IAchievementPlayerObserver>();
			
			for( int i = 0; i < m_CurrentAchievements.Count; ++i )
			{
				observers.Add( m_CurrentAchievements[i] as IAchievementPlayerObserver );
			}
			
			return observers;
		}
	}
	
	// Singleton property.
	public static AchievementHandler Instance
	{
		get
		{
			// Creation here loads nothing; LoadCurrentAchievement fills the achievement list
			// separately.
			if( m_Instance == null )
			{
				m_Instance = new AchievementHandler();
			}
			
			return m_Instance;
		}
	}
	
	public static ISubject SubjectInstance
	{
		get { return Instance as ISubject; }
	}
	
	public static IAchievementGUIObserver AchievementGUIObserver
	{
		get { return Instance as IAchievementGUIObserver; }
	}
	
	// Methods.
	public void LoadCurrentAchievement()
	{
		// Later calls only reload saved values into existing achievements; on the first call a
		// missing template makes GetTemplate return null, which the Achievement constructor then
		// dereferences.
		if( m_CurrentAchievements.Count != 0 )
		{
			for( int i = 0; i < m_CurrentAchievements.Count; ++i )
			{
				m_CurrentAchievements[i].UpdateValuesFromSaved();
			}
		}
		else
		{
			for( int i = 0; i < m_AchievementTypes.Length; ++i )
			{	
				ObjectiveTemplate choosenTemplate = AchievementTemplateLoader.GetTemplate( m_AchievementTypes[i] );
			
				m_CurrentAchievements.Add( new Achievement( choosenTemplate ) );
			}
		}
	}
	
	public void CheckForCompletedAchievement()
	{
		
		// Stays true only if every achievement ends this pass fully completed.
		bool fullyCompleted = true;
		
		IList<GUIAchievementData> completedAchievements = new List<GUIAchievementData>(3);
		
		for( int i = 0; i < m_CurrentAchievements.Count; ++i )
		{	
			// An achievement pays out only when its current step is finished and it has not moved
			// past its last goal.
			if( m_CurrentAchievements[i].Completed && !m_CurrentAchievements[i].FullyCompleted)
			{
				if( m_CurrentAchievements[i].Reward >= 0 )
					SavedStuff.Instance.AddMoneyToBank( (int)m_CurrentAchievements[i].Reward );
				else
				{
					// A negative reward encodes a character; e.g. -3 unlocks the
					// PlayerAvataretards value 3.
					int characterID = (int)-m_CurrentAchievements[i].Reward;
					
					PlayerAvataretards playerAvatar = (PlayerAvataretards)characterID;
					
					SavedStuff.Instance.MakeCharacterUnlockable(playerAvatar);
				}
				
				// Description and reward are captured before MoveToNextStep and Update replace
				// them with the next step's values.
				string description = m_CurrentAchievements[i].Description;
				
				int reward = Mathf.RoundToInt (m_CurrentAchievements[i].Reward);
				
				m_CurrentAchievements[i].MoveToNextStep();
				
				if( !m_CurrentAchievements[i].FullyCompleted )
				{
					fullyCompleted = false;
					
					// Refreshes description and reward for the new target; skipped when no further
					// step exists.
					m_CurrentAchievements[i].Update();
				}
				
				completedAchievements.Add( new GUIAchievementData( description, reward ) );				
			}
			else if( m_CurrentAchievements[i].FullyCompleted == false )
			{
				fullyCompleted = false;
			}
			
			// Progress is saved for every achievement, completed or not.
			m_CurrentAchievements[i].UpdateSavedCurrentValue();
		}
		
		for( int i = 0; i < this.m_GUIObservers.Count; ++i )
		{
			// Observers are notified even when the list is empty.
			this.m_GUIObservers[i].SetCompletedAchievement( completedAchievements );
		}
		
		if( fullyCompleted )
		{
			// Runs on each call in which all achievements are fully completed.
			PlayserviceAndGamecenterHandler.IncrementAchievement( ExternalAchievementTypes.KINGOFROOFTOPS );
		}
	}
}
