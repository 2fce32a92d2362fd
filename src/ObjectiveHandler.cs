/*
 * Keeps three active objectives in a static array behind a lazily created singleton, restores them
 * from a saved string of template IDs, and saves them after changes. CheckForCompletedObjectives
 * pays rewards, swaps each finished objective for a new random one and sends before-and-after
 * pairs to the GUI observer. LoadCurrentObjectives must run before any save, since it creates the
 * saved entry, and RegisterObserver must run before completion checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveHandler : IObjectivesGUIObserver, ISubject
{
   private static ObjectiveHandler m_Instance = null;
   /// <summary>
   /// The array is static, so the slots outlive the instance; LoadCurrentObjectives assumes exactly
   /// three slots and fills indices 0 to 2.
   /// </summary>
   private static Objective[] m_CurrentObjectives = new Objective[]{null, null, null};

   private SavedStringEntry m_ActiveObjectivesEntry = null;
   private IGUIObjectiveHandlerObserver m_GUIObserver = null;

   /// <summary>
   /// These are the template IDs that GetRandomObjective draws from; each pick is looked up with
   /// ObjectiveTemplateLoader.GetTemplate and stored under that ID in the saved string.
   /// </summary>
   private string[] m_ObjectiveGoalTypes = new string[]
      {
         "Run",
         "Collect",
         "Dash",
         "Jump",
         "AirDash",
         "Evade",
         "Destroy",
         "Use:EnergyDrink",
         "Use:Magnet",
         "Slide",
         "Dive",
         "Score",
         "Combo"
      };

   /// <summary>
   /// Subject function
   /// </summary>
   void ISubject.RegisterObserver(IObserver a_Observer)
   {
      // The as cast leaves the field null when the observer is not an
      // IGUIObjectiveHandlerObserver.
      m_GUIObserver = a_Observer as IGUIObjectiveHandlerObserver;
   }

   /// <summary>
   /// IObjectiveGUIObserver function.
   /// </summary>
   /// <returns></returns>
   IList<GUIObjectiveData> IObjectivesGUIObserver.GetActiveObjectives()
   {
      IList<GUIObjectiveData> dataList = new List<GUIObjectiveData>();
      for (int objIndex = 0; objIndex != m_CurrentObjectives.Length; objIndex++)
      {
         GUIObjectiveData objData = new GUIObjectiveData();
         objData.CurrentObjective = m_CurrentObjectives[objIndex];
         dataList.Add(objData);
      }
      return dataList;
   }

   /// <summary>
   /// Objective data to be used for showing GUI
   /// </summary>
   public class GUIObjectiveData
   {
      public Objective CurrentObjective;
      public Objective NextObjective;
   }

   /// <summary>
   /// Singleton
   /// </summary>
   public static ObjectiveHandler Instance
   {
      get
      {
         if (m_Instance == null)
         {
            m_Instance = new ObjectiveHandler();
            for (int objIndex = 0; objIndex != m_CurrentObjectives.Length; objIndex++)
            {
               m_CurrentObjectives[objIndex] = null;
            }
         }
         return m_Instance;
      }
   }

   /// <summary>
   /// Gets the array of current objectives
   /// </summary>
   public IObjectivePlayerObserver[] CurrentObjectives
   {
      get
      {
         // Returns the shared array itself, so callers see slot replacements made later by
         // CheckForCompletedObjectives.
         return m_CurrentObjectives;
      }
   }

   public void LoadCurrentObjectives()
   {
      if (m_ActiveObjectivesEntry == null)
      {
         m_ActiveObjectivesEntry = new SavedStringEntry("ActiveObjectives");
      }
      // The saved value ends with a separator, e.g. "Run;Dash;Score;", and RemoveEmptyEntries
      // drops the trailing empty piece, leaving three IDs.
      string[] objectiveIDs = m_ActiveObjectivesEntry.Get().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

      // With fewer than three saved IDs, including nothing stored, three new objectives are drawn;
      // each draw excludes what the slots hold at that moment, so the picks made here don't
      // repeat.
      if (objectiveIDs.Length < 3)
      {
         string nextTemplateID = GetRandomObjective();
         ObjectiveTemplate template = ObjectiveTemplateLoader.GetTemplate(nextTemplateID);
         m_CurrentObjectives[0] = template.Instantiate();

         nextTemplateID = GetRandomObjective();
         template = ObjectiveTemplateLoader.GetTemplate(nextTemplateID);
         m_CurrentObjectives[1] = template.Instantiate();

         nextTemplateID = GetRandomObjective();
         template = ObjectiveTemplateLoader.GetTemplate(nextTemplateID);
         m_CurrentObjectives[2] = template.Instantiate();

         SaveCurrentObjectives(true);
      }
      else
      {
         for (int objIndex = 0; objIndex != objectiveIDs.Length; objIndex++)
         {
            ObjectiveTemplate template = ObjectiveTemplateLoader.GetTemplate(objectiveIDs[objIndex]);
            m_CurrentObjectives[objIndex] = template.Instantiate();
         }
      }
   }

   public void SaveCurrentObjectives(bool save = true)
   {
      string currentObjectivesSetup = string.Empty;
      for (int objIndex = 0; objIndex != m_CurrentObjectives.Length; objIndex++)
      {
         // Appends one TemplateID plus ';' per slot, so every slot must be filled here.
         currentObjectivesSetup += m_CurrentObjectives[objIndex].Template.TemplateID + ";";
      }
      m_ActiveObjectivesEntry.Set(currentObjectivesSetup);
   }

   /// <summary>
   /// Check for any completed objectives
   /// </summary>
   public void CheckForCompletedObjectives()
   {
      List<GUIObjectiveData> guiData = new List<GUIObjectiveData>(3);
      // The balance is read before any reward is added, so the GUI receives the amount from before
      // this check.
      int availableMoney = SavedStuff.Instance.AvailableMoney;
      for (int objIndex = 0; objIndex != m_CurrentObjectives.Length; objIndex++)
      {
         GUIObjectiveData newData = new GUIObjectiveData();
         newData.CurrentObjective = m_CurrentObjectives[objIndex];
         if (m_CurrentObjectives[objIndex].Completed)
         {
            SavedStuff.Instance.AddMoneyToBank((int)m_CurrentObjectives[objIndex].Reward);
            m_CurrentObjectives[objIndex].MoveToNextStep();

            // GetRandomObjective runs before the assignment, while the completed objective is
            // still in its slot, so its type is excluded along with the other two.
            m_CurrentObjectives[objIndex] = ObjectiveTemplateLoader.GetTemplate(GetRandomObjective()).Instantiate();
            // The GUI entry keeps the completed objective as CurrentObjective and its replacement
            // as NextObjective; slots that are not completed leave NextObjective null.
            newData.NextObjective = m_CurrentObjectives[objIndex];
        }
         guiData.Add(newData);
      }
      SaveCurrentObjectives(false);
      m_GUIObserver.SetObjectivesToShow(guiData, availableMoney);
   }

   private string GetRandomObjective()
   {
      IList<string> excludeIDs = new List<string>();
      for (int objIndex = 0; objIndex != m_CurrentObjectives.Length; objIndex++)
      {
         if (m_CurrentObjectives[objIndex] != null)
         {
            excludeIDs.Add(m_CurrentObjectives[objIndex].Template.TemplateID);
         }
      }
      string tempID = string.Empty;

      // Redraws until the pick matches no excluded ID, ignoring case; at most three of the
      // thirteen types are excluded, so a valid pick always exists.
      while(tempID == string.Empty)
      {
         // The integer overload excludes its upper bound, giving indices 0 to 12.
         int randomObjIndex = UnityEngine.Random.Range(0, m_ObjectiveGoalTypes.Length);
         bool validTempID = true;
         for (int objIndex = 0; objIndex != excludeIDs.Count; objIndex++)
         {
            if (m_ObjectiveGoalTypes[randomObjIndex].Equals(excludeIDs[objIndex], StringComparison.OrdinalIgnoreCase))
            {
               validTempID = false;
               break;
            }
         }
         if (validTempID)
         {
            tempID = m_ObjectiveGoalTypes[randomObjIndex];
         }
      }
      return tempID;
   }

   /// <summary>
   /// Reset current objectives
   /// </summary>
   public void ResetCurrentObjectives()
   {
      // Calls Reset on each slot without replacing any objective, so every slot must be filled.
      for (int objIndex = 0; objIndex < m_CurrentObjectives.Length; objIndex++)
      {
         m_CurrentObjectives[objIndex].Reset();
      }
   }

   /// <summary>
   /// Subject
   /// </summary>
   public static ISubject ObjectiveSubjectInstance
   {
      get
      {
         // Returns m_Instance without creating it, so this property and ObjectiveGUIObserver are
         // null until Instance has been read.
         return m_Instance;
      }
   }

   /// <summary>
   /// GUI observer
   /// </summary>
   public static IObjectivesGUIObserver ObjectiveGUIObserver
   {
      get
      {
         return m_Instance;
      }
   }
}
