using UnityEngine;

/// <summary>
/// Jump count objective. Only TimesJumped feeds it, and the goal follows the shared min, step and
/// max scheme.
/// </summary>
public class ObjectiveJumpGoal : ObjectiveGoal {

   public ObjectiveJumpGoal(int a_MinJumpsGoal, int a_MaxJumpsGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxJumpsGoal;
      m_MinGoal = a_MinJumpsGoal;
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
   /// A jump has been performed
   /// </summary>
   /// <param name="a_Jumps"></param>
   public override void TimesJumped(int a_Jumps)
   {
      // Jumps add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_Jumps;
   }
}
