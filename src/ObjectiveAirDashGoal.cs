using UnityEngine;

/// <summary>
/// Air-dash count objective. Its goal grows from the minimum by the step value per completion and
/// is capped at the maximum.
/// </summary>
public class ObjectiveAirDashGoal : ObjectiveGoal
{

   public ObjectiveAirDashGoal(int a_MinAirDashesGoal, int a_MaxAirDashesGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxAirDashesGoal;
      m_MinGoal = a_MinAirDashesGoal;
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
   /// An air dash has been performed
   /// </summary>
   /// <param name="a_AirDashes"></param>
   public override void TimesAirDashed(int a_AirDashes)
   {
      // Dashes add up across calls. Only Reset or SetCurrentValue lowers the total.
      m_CurrentValue += a_AirDashes;
   }
}
