/*
 * Counts progress toward a pile-drive objective: the amounts passed to TimesPileDrivedObject add
 * up, and the objective is finished once that total meets the current goal.
 */
using UnityEngine;

public class ObjectivePileDriveObjectGoal : ObjectiveGoal
{
   public ObjectivePileDriveObjectGoal(int a_MinPiledrivedObjectsGoal, int a_MaxPiledrivedObjectsGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxPiledrivedObjectsGoal;
      m_MinGoal = a_MinPiledrivedObjectsGoal;
      m_StepValue = a_StepValue;
   }

   /// <summary>
   /// Is objective complete?
   /// </summary>
   public override bool IsFinished
   {
      get
      {
         // For example, with min 3, step 2 and max 10, step count 2 gives a goal of 7, so seven
         // pile drives are needed.
         return m_CurrentValue >= m_CurrentGoal;
      }
   }

   /// <summary>
   /// Pile driven an object
   /// </summary>
   /// <param name="aPiledrivedObjects"></param>
   public override void TimesPileDrivedObject(int aPiledrivedObjects)
   {
      m_CurrentValue += aPiledrivedObjects;
   }
}
