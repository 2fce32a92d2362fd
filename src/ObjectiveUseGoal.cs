using System;

/// <summary>
/// Objective for using one item type. Uses of every other type are reported through the same hook
/// but ignored.
/// </summary>
public class ObjectiveUseGoal : ObjectiveGoal
{
   private string m_ItemType = string.Empty;

   public ObjectiveUseGoal(string a_UseItemType, int a_MinGoal, int a_MaxGoal, int a_StepValue)
   {
      m_MaxGoal = a_MaxGoal;
      m_MinGoal = a_MinGoal;
      m_StepValue = a_StepValue;
      // Compared against each reported item type, so this must match the names the caller passes.
      m_ItemType = a_UseItemType;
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
   /// Something of the type have been used
   /// </summary>
   /// <param name="a_Uses"></param>
   /// <param name="a_ItemType"></param>
   public override void TimesUsed(int a_Uses, string a_ItemType)
   {
      // The type match ignores case, so "magnet" and "Magnet" both count.
      if (m_ItemType.Equals(a_ItemType, StringComparison.OrdinalIgnoreCase))
      {
         m_CurrentValue += a_Uses;
      }
   }
}
