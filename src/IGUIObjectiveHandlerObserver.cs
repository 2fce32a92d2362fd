using System.Collections.Generic;

/// <summary>
/// The end screen's side of the ObjectiveHandler: the objectives checked after a run.
/// </summary>
public interface IGUIObjectiveHandlerObserver : IObserver
{
	void SetObjectivesToShow(List<ObjectiveHandler.GUIObjectiveData> a_ObjectiveDataList, int a_PlayerMoneyMinusRewards);
}
