/*
 * Tracks one objective built from a template. The saved step number sets the goal's current
 * target, and the description and reward are derived from that target once, in the constructor.
 * Player events reach the goal through the observer methods. MoveToNextStep only saves the next
 * step number, so the new target, description and reward appear in an Objective built afterwards.
 */
using System;

using UnityEngine;

public class Objective : IObjectivePlayerObserver
{
	private ObjectiveTemplate m_Template;
	private ObjectiveGoal m_ObjectiveGoal;
	private SavedIntEntry m_CurrentStepEntry;
	
	private bool m_Completed = true;
	private string m_UpdatedDescription = string.Empty;
	private float m_Reward;

	public Objective(ObjectiveTemplate a_Template)
	{
		// The step is saved per template under "Objective.<TemplateID>.Step" and is read here so
		// SetCurrentGoal can use it.
		m_CurrentStepEntry = new SavedIntEntry("Objective." + a_Template.TemplateID + ".Step", true);
        m_Template = a_Template;

		m_ObjectiveGoal = a_Template.Goal;        
		m_ObjectiveGoal.SetCurrentGoal(m_CurrentStepEntry.Get());

		// Only an X with a space on each side is replaced, so a goal of 10 turns "Jump X times"
		// into "Jump 10 times" but leaves an X at the start of the text.
		m_UpdatedDescription = m_Template.Description.Replace(" X ", " " + m_ObjectiveGoal.GoalValue + " ");
		m_Reward = m_Template.ParseRewardString(m_ObjectiveGoal.GoalValue);

		Player.SubjectInstance.RegisterObserver(this);
	}

	/// <summary>
	/// Each observer method forwards its event value unchanged to the goal.
	/// </summary>
	void IObjectivePlayerObserver.RupexCollected(int a_RupexCollected)
	{
		m_ObjectiveGoal.RupexCollected(a_RupexCollected);
	}

	void IObjectivePlayerObserver.DistanceRan(int a_Distance)
	{
		m_ObjectiveGoal.DistanceRan(a_Distance);
	}

	void IObjectivePlayerObserver.TimesJumped(int a_Jumps)
	{
		m_ObjectiveGoal.TimesJumped(a_Jumps);
	}

	void IObjectivePlayerObserver.TimesDoubleJumped(int a_DoubleJumps)
	{
		m_ObjectiveGoal.TimesDoubleJumped(a_DoubleJumps);
	}

	void IObjectivePlayerObserver.TimesEvaded(int a_Evades)
	{
		m_ObjectiveGoal.TimesEvaded(a_Evades);
	}

	void IObjectivePlayerObserver.TimesDestroyed(int a_DestructionPoints)
	{
		m_ObjectiveGoal.TimesDestroyed(a_DestructionPoints);
	}

	void IObjectivePlayerObserver.TimesDashed(int a_Dashes)
	{
		m_ObjectiveGoal.TimesDashed(a_Dashes);
	}

	void IObjectivePlayerObserver.TimesAirDashed(int a_AirDashes)
	{
		m_ObjectiveGoal.TimesAirDashed(a_AirDashes);
	}

	void IObjectivePlayerObserver.TimesSlided(int a_Slides)
	{
		m_ObjectiveGoal.TimesSlided(a_Slides);
	}

	void IObjectivePlayerObserver.TimesDived(int a_Dives)
	{
		m_ObjectiveGoal.TimesDived(a_Dives);
	}

	void IObjectivePlayerObserver.TimesFlown(int a_Value)
	{
		m_ObjectiveGoal.TimesFlown(a_Value);
	}
	void IObjectivePlayerObserver.TimesUsed(int a_Uses, string a_ItemType)
	{
		m_ObjectiveGoal.TimesUsed(a_Uses, a_ItemType);
	}

	void IObjectivePlayerObserver.TimesPileDrivedObject(int a_Value)
    {
        m_ObjectiveGoal.TimesPileDrivedObject(a_Value);
    }
	
	void IObjectivePlayerObserver.ScoreReached(int a_Value)
	{
		m_ObjectiveGoal.ScoreReached(a_Value);
	}
	void IObjectivePlayerObserver.ComboReached(int a_Value)
	{
		m_ObjectiveGoal.ComboReached(a_Value);
	}
	void IObjectivePlayerObserver.Reset()
	{
		m_ObjectiveGoal.Reset();
	}

	public string Description { get { return m_UpdatedDescription; } }
	/// <summary>
	/// Completion is read live from the goal.
	/// </summary>
	public bool Completed { get { return m_ObjectiveGoal.IsFinished; } }
    public ObjectiveTemplate Template { get { return m_Template; } }
	public float Reward { get { return m_Reward; } }

	public void MoveToNextStep()
	{
		m_CurrentStepEntry.Add(1);
		m_CurrentStepEntry.Save();
	}

	public void Reset()
	{
		m_ObjectiveGoal.Reset();
	}
}
