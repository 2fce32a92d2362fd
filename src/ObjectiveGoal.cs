using UnityEngine;

/// <summary>
/// Base for all objectives. Every progress hook is a no-op here, so each subclass overrides only
/// the events it counts and ignores the rest.
/// </summary>
public abstract class ObjectiveGoal
{
   /// <summary>
   /// Stays 0 until SetCurrentGoal is called.
   /// </summary>
   protected int m_CurrentGoal = 0;
   protected int m_CurrentValue = 0;
   protected int m_MinGoal = 0;
   protected int m_MaxGoal = 0;
   /// <summary>
   /// Defaults to 1 so a subclass that never sets it still steps up by one per level.
   /// </summary>
   protected int m_StepValue = 1;

   /// <summary>
   /// Is objective complete?
   /// </summary>
   public abstract bool IsFinished { get; }

   /// <summary>
   /// What is maximum goal?
   /// </summary>
   public int MaxGoalValue
   {
      get
      {
         return m_MaxGoal;
      }
   }

   /// <summary>
   /// Current value to be reached
   /// </summary>
   public int GoalValue
   {
      get
      {
         return m_CurrentGoal;
      }
   }

   /// <summary>
   /// Current progress
   /// </summary>
   public int CurrentValue
   {
      get
      {
         return m_CurrentValue;
      }
   }

   /// <summary>
   /// Set goal progress
   /// </summary>
   /// <param name="a_Value"></param>
   public void SetCurrentValue(int a_Value)
   {
      // Overwrites progress outright, for example when restoring a saved value.
      m_CurrentValue = a_Value;
   }

   /// <summary>
   /// Reset objective
   /// </summary>
   public void Reset()
   {
      // Clears progress only. The goal and its step level stay as they are.
      m_CurrentValue = 0;
   }

   /// <summary>
   /// Set current goal
   /// </summary>
   /// <param name="a_StepCount"></param>
   public void SetCurrentGoal(int a_StepCount)
   {
      // Goal is min plus steps times step value, capped at max. With min 10, step 5 and max 20,
      // step 3 gives 25, capped to 20.
      m_CurrentGoal = Mathf.Min(m_MinGoal + (a_StepCount * m_StepValue), m_MaxGoal);
   }

   /// <summary>
   /// Get goal for step
   /// </summary>
   /// <returns></returns>
   public int GetGoalForStep(int a_StepCount)
   {
      // Same formula with no cap, so it can exceed MaxGoalValue. With min 10, step 5 and max 20,
      // step 3 gives 25.
      return m_MinGoal + (a_StepCount * m_StepValue);
   }

   /// <summary>
   /// How long distance has been ran
   /// </summary>
   /// <param name="a_Distance"></param>
   public virtual void DistanceRan(int a_Distance)
   {
   }

   /// <summary>
   /// How many rupex have been collected
   /// </summary>
   /// <param name="a_Rupex"></param>
   public virtual void RupexCollected(int a_Rupex)
   {
   }

   /// <summary>
   /// How many jumps has been performed
   /// </summary>
   /// <param name="a_Jumps"></param>
   public virtual void TimesJumped(int a_Jumps)
   {
   }

   /// <summary>
   /// How many double jumps has been performed
   /// </summary>
   /// <param name="a_DoubleJumps"></param>
   public virtual void TimesDoubleJumped(int a_DoubleJumps)
   {
   }

   /// <summary>
   /// How many evades has been performed
   /// </summary>
   /// <param name="a_Evades"></param>
   public virtual void TimesEvaded(int a_Evades)
   {
   }

   /// <summary>
   /// Has a certain combo been reached
   /// </summary>
   /// <param name="a_Combo"></param>
   public virtual void ComboReached(int a_Combo)
   {
   }

   /// <summary>
   /// Has a certain score been reached
   /// </summary>
   /// <param name="a_Score"></param>
   public virtual void ScoreReached(int a_Score)
   {
   }

   /// <summary>
   /// Has x amount of destructions been made
   /// </summary>
   /// <param name="a_DestructionPoints"></param>
   public virtual void TimesDestroyed(int a_DestructionPoints)
   {
   }

   /// <summary>
   /// Has a number of dashes been made
   /// </summary>
   /// <param name="a_Dashes"></param>
   public virtual void TimesDashed(int a_Dashes)
   {
   }

   /// <summary>
   /// Has a number of air dashes been made?
   /// </summary>
   /// <param name="a_AirDashes"></param>
   public virtual void TimesAirDashed(int a_AirDashes)
   {
   }

   /// <summary>
   /// Has a number of slides been made?
   /// </summary>
   public virtual void TimesSlided(int a_Slides)
   {
   }

   /// <summary>
   /// Has a number of dives been peformed?
   /// </summary>
   public virtual void TimesDived(int a_Dives)
   {
   }

   /// <summary>
   /// A certain amount of an item have been used
   /// </summary>
   /// <param name="a_ItemType"></param>
   public virtual void TimesUsed(int a_Uses, string a_ItemType)
   {
   }

   /// <summary>
   /// Something have been boosting for a while
   /// </summary>
   public virtual void TimesFlown(int a_Value)
   {
   }

   /// <summary>
   /// Skill have been upgraded
   /// </summary>
   /// <param name="a_Value"></param>
   public virtual void SkillUpgraded(int a_Value)
   {
   }

   /// <summary>
   /// Skill have been fully upgraded
   /// </summary>
   /// <param name="a_Skill"></param>
   public virtual void SkillFullyUpgraded(string a_Skill)
   {
   }

   /// <summary>
   /// Piledrive object have been performed
   /// </summary>
   public virtual void TimesPileDrivedObject(int a_PiledrivedObjects)
   {
   }
}
