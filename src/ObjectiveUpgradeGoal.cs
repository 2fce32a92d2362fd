/*
 * Counts progress toward a skill upgrade objective: the amounts passed to SkillUpgraded add up,
 * and the objective is finished once the sum meets the goal.
 */
using UnityEngine;

public class ObjectiveUpgradeGoal : ObjectiveGoal
{

   public ObjectiveUpgradeGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxGoal;
      m_MinGoal = a_MinGoal;
      m_StepValue = a_StepValue;
   }

   /// <summary>
   /// Is objective complete?
   /// </summary>
   public override bool IsFinished
   {
      get
      {
         return m_CurrentValue >= m_CurrentGoal;
      }
   }

   /// <summary>
   /// Skill upgraded
   /// </summary>
   /// <param name="a_Value"></param>
   public override void SkillUpgraded(int a_Value)
   {
      // The amount is added unchanged, so a value of 0 leaves progress as it was.
      m_CurrentValue += a_Value;
   }
}
