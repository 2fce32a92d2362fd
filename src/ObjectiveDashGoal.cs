using UnityEngine;

/// <summary>
/// Ground dash count objective. Progress adds up until reset, and finishing means meeting or
/// passing the current goal.
/// </summary>
public class ObjectiveDashGoal : ObjectiveGoal
{

   public ObjectiveDashGoal(int a_MinDashesGoal, int a_MaxDashesGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxDashesGoal;
      m_MinGoal = a_MinDashesGoal;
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
   /// A dash was performed
   /// </summary>
   /// <param name="a_Dashes"></param>
   public override void TimesDashed(int a_Dashes)
   {
      // The caller may pass more than one dash per call, and all of them count.
      m_CurrentValue += a_Dashes;
   }
}
