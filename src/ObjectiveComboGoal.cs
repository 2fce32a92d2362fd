/*
 * Counts progress toward a combo objective: each ComboReached amount is added to the shared
 * progress, and the objective is finished once progress meets the goal.
 */
using UnityEngine;

public class ObjectiveComboGoal : ObjectiveGoal
{

   public ObjectiveComboGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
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
         // The goal stays 0 until SetCurrentGoal is called, so this reads true even with no
         // progress.
         return m_CurrentValue >= m_CurrentGoal;
      }
   }

   /// <summary>
   /// Combo reached
   /// </summary>
   /// <param name="a_Combo"></param>
   public override void ComboReached(int a_Combo)
   {
      m_CurrentValue += a_Combo;
   }
}
