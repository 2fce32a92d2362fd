using UnityEngine;

/// <summary>
/// Collection objective for rupex. It uses the same min, max and step scheme as the other counting
/// goals.
/// </summary>
public class ObjectiveCollectGoal : ObjectiveGoal
{

   public ObjectiveCollectGoal(int a_MinCollectGoal, int a_MaxCollectGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxCollectGoal;
      m_MinGoal = a_MinCollectGoal;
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
   /// Rupex have been collected
   /// </summary>
   /// <param name="a_Rupex"></param>
   public override void RupexCollected(int a_Rupex)
   {
      // Rupex amounts add up across calls until Reset or SetCurrentValue sets the total again.
      m_CurrentValue += a_Rupex;
   }
}
