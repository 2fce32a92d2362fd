using System;

/// <summary>
/// Finished once a named skill reaches full upgrade. The min, max and step fields are not set by
/// this constructor.
/// </summary>
public class ObjectiveFullyUpgradeGoal : ObjectiveGoal 
{
   private bool m_IsFinished = false;
   private string m_SkillType = string.Empty;

   public ObjectiveFullyUpgradeGoal(string a_Skill)
   {
      m_SkillType = a_Skill;
   }

   /// <summary>
   /// Is objective complete?
   /// </summary>
   public override bool IsFinished
   {
      get
      {
         return m_IsFinished;
      }
   }

   /// <summary>
   /// A skill has been fully upgarded
   /// </summary>
   /// <param name="a_Skill"></param>
   public override void SkillFullyUpgraded(string a_Skill)
   {
      // The name match ignores case, and upgrades of any other skill leave this objective
      // unchanged.
      if (m_SkillType.Equals(a_Skill, StringComparison.OrdinalIgnoreCase))
      {
         // Never cleared here, and Reset does not touch this flag.
         m_IsFinished = true;
      }
   }
}
