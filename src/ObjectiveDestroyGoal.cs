/// <summary>
/// Destruction objective. Progress is measured in destruction points passed by the caller, not in
/// objects.
/// </summary>
public class ObjectiveDestroyGoal : ObjectiveGoal
{

   public ObjectiveDestroyGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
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
   /// A destruction has been made
   /// </summary>
   /// <param name="a_DestructionPoints"></param>
   public override void TimesDestroyed(int a_DestructionPoints)
   {
      // Points add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_DestructionPoints;
   }
}
