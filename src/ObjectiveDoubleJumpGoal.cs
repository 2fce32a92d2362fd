using UnityEngine;

/// <summary>
/// Double-jump objective. It is counted through its own hook, so plain jumps reported through
/// TimesJumped do not count toward it.
/// </summary>
public class ObjectiveDoubleJumpGoal : ObjectiveGoal
{

   public ObjectiveDoubleJumpGoal(int a_MinDoubleJumpsGoal, int a_MaxDoubleJumpsGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxDoubleJumpsGoal;
      m_MinGoal = a_MinDoubleJumpsGoal;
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
   /// A double jump has been performed
   /// </summary>
   /// <param name="a_DoubleJumps"></param>
   public override void TimesDoubleJumped(int a_DoubleJumps)
   {
      // Double jumps add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_DoubleJumps;
   }
}
