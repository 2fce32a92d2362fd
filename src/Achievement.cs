/*
 * Tracks one multi-step achievement built from an ObjectiveTemplate, keeping its step index and
 * progress value in two saved integer entries keyed by the template ID. The constructor and
 * UpdateValuesFromSaved push the saved step and value into the template's goal, then derive the
 * display description and reward from the goal's current target. Player events arrive through the
 * explicit IAchievementPlayerObserver methods and pass straight to the goal. The handler advances
 * a finished step with MoveToNextStep, then calls Update to refresh description and reward, and
 * persists progress with UpdateSavedCurrentValue.
 */
using UnityEngine;

public class Achievement : IAchievementPlayerObserver, IObserver
{
	// Variables
	private string m_UpdatedDescription = string.Empty;
	
	private ObjectiveTemplate m_Template;
	private ObjectiveGoal m_AchievementGoal = null;
	
	private float m_Reward = 0;
	
	private SavedIntEntry m_CurrentStepEntry;
	private SavedIntEntry m_CurrentValueEntry;
	
	// Contructors.
	public Achievement( ObjectiveTemplate a_Template )
	{
		// Keys are "Achievement.<TemplateID>.Step" and "Achievement.<TemplateID>.CurrentValue", so
		// two templates with the same ID would share saved progress.
		this.m_CurrentStepEntry = new SavedIntEntry( "Achievement." + a_Template.TemplateID + ".Step", false );
		this.m_CurrentValueEntry = new SavedIntEntry( "Achievement." + a_Template.TemplateID + ".CurrentValue", false );
		
		m_Template = a_Template;
		
		m_AchievementGoal = this.m_Template.Goal;
		
		// Restores the saved step and progress into the goal before the description and reward
		// below are derived from its GoalValue.
		m_AchievementGoal.SetCurrentGoal( this.m_CurrentStepEntry.Get() );
		m_AchievementGoal.SetCurrentValue( this.m_CurrentValueEntry.Get() );
		
		// Only a space-delimited " X " is replaced by the current target; e.g. "Run X meters" with
		// GoalValue 500 becomes "Run 500 meters", while an X at the very start or end of the text
		// stays as it is.
		m_UpdatedDescription = this.m_Template.Description.Replace( " X ", " " + m_AchievementGoal.GoalValue + " " );
		
		// The handler pays a non-negative reward as money and reads a negative one as a negated
		// character ID, so the sign of this value matters.
		this.m_Reward = this.m_Template.ParseRewardString( this.m_AchievementGoal.GoalValue );
	}
	
	// IAchievementPlayerObserver Methods.
	void IAchievementPlayerObserver.RupexCollected( int a_RupexCollected )
	{
		// Each observer method forwards its count or name unchanged to the goal; this class keeps
		// no per-event state of its own.
		this.m_AchievementGoal.RupexCollected( a_RupexCollected );
	}
	
	void IAchievementPlayerObserver.DistanceRan( int a_Distance )
	{
		this.m_AchievementGoal.DistanceRan( a_Distance );
	}
	
	void IAchievementPlayerObserver.TimesJumped( int a_Jumps )
	{
		this.m_AchievementGoal.TimesJumped( a_Jumps );
	}
	
	void IAchievementPlayerObserver.TimesDoubleJumped( int a_DoubleJumps )
	{
		this.m_AchievementGoal.TimesDoubleJumped( a_DoubleJumps );
	}
	
	void IAchievementPlayerObserver.TimesEvaded( int a_Evades )
	{
		this.m_AchievementGoal.TimesEvaded( a_Evades );
	}
	
	void IAchievementPlayerObserver.TimesDestroyed( int a_DestructionPoints )
	{
		this.m_AchievementGoal.TimesDestroyed( a_DestructionPoints );
	}
	
	void IAchievementPlayerObserver.TimesDashed( int a_Dashes )
	{
		this.m_AchievementGoal.TimesDashed( a_Dashes );
	}
	
	void IAchievementPlayerObserver.TimesAirDashed( int a_AirDashes )
	{
		this.m_AchievementGoal.TimesAirDashed( a_AirDashes );
	}
	
	void IAchievementPlayerObserver.TimesSlided( int a_Slides )
	{
		this.m_AchievementGoal.TimesSlided( a_Slides );
	}
	
	void IAchievementPlayerObserver.TimesDived( int a_Dives )
	{
		this.m_AchievementGoal.TimesDived( a_Dives );
	}
	
	void IAchievementPlayerObserver.TimesUsed( int a_Uses, string a_ItemType )
	{
		this.m_AchievementGoal.TimesUsed( a_Uses, a_ItemType );
	}
	
	void IAchievementPlayerObserver.TimesFlown( int a_Value )
	{
		this.m_AchievementGoal.TimesFlown( a_Value );
	}

	void IAchievementPlayerObserver.TimesPileDrivedObject( int a_Value )
	{
		this.m_AchievementGoal.TimesPileDrivedObject( a_Value );
	}

	void IAchievementPlayerObserver.SkillUpgraded( int a_Value )
	{
		this.m_AchievementGoal.SkillUpgraded( a_Value );
	}

	void IAchievementPlayerObserver.SkillFullyUpgraded( string a_Skill )
	{
		this.m_AchievementGoal.SkillFullyUpgraded( a_Skill );
	}

	bool IAchievementPlayerObserver.IsFullyCompleted()
	{
		// Tests the goal's current target against its maximum, unlike the FullyCompleted property,
		// which looks up the target for the saved step.
		return this.m_AchievementGoal.GoalValue > this.m_AchievementGoal.MaxGoalValue;
	}
	
	// Methods.
	public void MoveToNextStep()
	{
		// Increments the saved step and hands the value Add returns to the goal; description and
		// reward stay on the old step until Update is called.
		m_AchievementGoal.SetCurrentGoal(m_CurrentStepEntry.Add( 1 ));
	}
	
	public int GetCurrentStep()
	{
		return m_CurrentStepEntry.Get();
	}
	
	public void UpdateSavedCurrentValue()
	{
		// Copies the goal's in-memory progress into the saved entry; progress made since the last
		// call is not persisted without it.
		this.m_CurrentValueEntry.Set( this.CurrentValue );
	}
	
	// Properties.
	public string Description
	{
		get { return this.m_UpdatedDescription; }
	}
	
	public bool Completed
	{
		get { return this.m_AchievementGoal.IsFinished; }
	}
	
	public bool FullyCompleted
	{
		// True once the target for the saved step exceeds MaxGoalValue, meaning the steps have
		// moved past the last real goal.
		get { return this.m_AchievementGoal.GetGoalForStep( this.GetCurrentStep() ) > this.m_AchievementGoal.MaxGoalValue; }
	}
	
	public int CurrentValue
	{
		get { return this.m_AchievementGoal.CurrentValue; }
	}
	
	public ObjectiveTemplate Template
	{
		get { return this.m_Template; }
	}
	
	public float Reward
	{
		get { return m_Reward; }
	}
	
	/// <summary>
	/// Re-reads both saved entries into the goal and recomputes description and reward, for when
	/// the achievements already exist and saved data may have changed.
	/// </summary>
	public void UpdateValuesFromSaved()
	{
		this.m_AchievementGoal.SetCurrentGoal( this.m_CurrentStepEntry.Get() );
		
		this.m_AchievementGoal.SetCurrentValue( this.m_CurrentValueEntry.Get() );
		
		this.m_UpdatedDescription = this.m_Template.Description.Replace( " X ", " " + m_AchievementGoal.GoalValue + " " );
		this.m_Reward = this.m_Template.ParseRewardString( this.m_AchievementGoal.GoalValue );
	}
	
	public void Update()
	{
		// Same derivation as in the constructor, but without reloading saved entries, so it
		// reflects whatever step the goal holds now.
		this.m_UpdatedDescription = this.m_Template.Description.Replace( " X ", " " + m_AchievementGoal.GoalValue + " " );
		this.m_Reward = this.m_Template.ParseRewardString( this.m_AchievementGoal.GoalValue );
	}
}
