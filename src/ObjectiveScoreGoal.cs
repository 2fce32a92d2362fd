/*
 * Counts progress toward a score objective: each ScoreReached amount is added to the progress
 * rather than replacing it, and the objective is finished when the sum meets the goal.
 */
using UnityEngine;

public class ObjectiveScoreGoal : ObjectiveGoal
{
   public ObjectiveScoreGoal(int a_MinGoal, int a_MaxGoal, int a_StepValue)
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
         // For example, reports of 300 and 400 give 700 against the goal.
         return m_CurrentValue >= m_CurrentGoal;
      }
   }

   /// <summary>
   /// Score reached
   /// </summary>
   /// <param name="a_Score"></param>
   public override void ScoreReached(int a_Score)
   {
      m_CurrentValue += a_Score;
   }
}
