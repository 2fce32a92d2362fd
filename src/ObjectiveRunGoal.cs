/*
 * Counts progress toward a running objective: the distances passed to DistanceRan add up, and the
 * objective is finished once the total reaches the goal.
 */
using UnityEngine;

public class ObjectiveRunGoal : ObjectiveGoal
{

   public ObjectiveRunGoal(int a_MinGoalDistance, int a_MaxGoalDistance, int a_StepValue)
   {
      m_MaxGoal = a_MaxGoalDistance;
      m_MinGoal = a_MinGoalDistance;
      m_StepValue = a_StepValue;
   }

   /// <summary>
   /// Is objective complete?
   /// </summary>
   public override bool IsFinished
   {
      get
      {
         // For example, min 500, step 250 and step count 2 give a goal of 1000, capped at max.
         return m_CurrentValue >= m_CurrentGoal;
      }
   }

   /// <summary>
   /// Add distance ran
   /// </summary>
   public override void DistanceRan(int a_Distance)
   {
      m_CurrentValue += a_Distance;
   }
}
