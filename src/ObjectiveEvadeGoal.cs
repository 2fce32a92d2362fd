using UnityEngine;

/// <summary>
/// Evade count objective. The goal follows the shared min, step and max scheme.
/// </summary>
public class ObjectiveEvadeGoal : ObjectiveGoal
{

   public ObjectiveEvadeGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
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
   /// An evade has been performed
   /// </summary>
   /// <param name="a_Evades"></param>
   public override void TimesEvaded(int a_Evades)
   {
      // Evades add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_Evades;
   }
}
