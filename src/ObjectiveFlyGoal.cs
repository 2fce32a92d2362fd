/// <summary>
/// Flying objective. The value added per call is whatever unit the caller reports.
/// </summary>
public class ObjectiveFlyGoal : ObjectiveGoal
{

   public ObjectiveFlyGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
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
   /// Something has been flown for a while
   /// </summary>
   /// <param name="a_Value"></param>
   public override void TimesFlown(int a_Value)
   {
      // Values add up, so the caller decides whether these are seconds, ticks or counts.
      m_CurrentValue += a_Value;
   }
}
