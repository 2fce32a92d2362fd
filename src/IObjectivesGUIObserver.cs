using System.Collections.Generic;

/// <summary>
/// What the objectives menu asks the ObjectiveHandler for.
/// </summary>
public interface IObjectivesGUIObserver
{
   IList<ObjectiveHandler.GUIObjectiveData> GetActiveObjectives();
}
