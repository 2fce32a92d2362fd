using UnityEngine;

/// <summary>
/// Slide count objective. Only TimesSlided feeds it, and the goal uses the shared min, step and max
/// scheme.
/// </summary>
public class ObjectiveSlideGoal : ObjectiveGoal
{

   public ObjectiveSlideGoal(int a_MinSlidesGoal, int a_MaxSlidesGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxSlidesGoal;
      m_MinGoal = a_MinSlidesGoal;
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
   /// A slide has been performed
   /// </summary>
   /// <param name="a_Slides"></param>
   public override void TimesSlided(int a_Slides)
   {
      // Slides add up across calls until Reset or SetCurrentValue.
      m_CurrentValue += a_Slides;
   }
}
