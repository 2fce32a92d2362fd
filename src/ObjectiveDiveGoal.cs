using UnityEngine;

/// <summary>
/// Dive count objective. Its goal starts at the minimum, rises by the step value and never exceeds
/// the maximum.
/// </summary>
public class ObjectiveDiveGoal : ObjectiveGoal
{

   public ObjectiveDiveGoal(int a_MinDivesGoal, int a_MaxDivesGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxDivesGoal;
      m_MinGoal = a_MinDivesGoal;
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
   /// A dive has been performed
   /// </summary>
   /// <param name="a_Dives"></param>
   public override void TimesDived(int a_Dives)
   {
      // Dives add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_Dives;
   }
}
