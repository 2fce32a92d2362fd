using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Authored tutorial stretch. Each direct child named after a Tutorials value is a node: when it
/// passes the runner, that step starts and the HUD shows its hint. Nodes are read in child order,
/// left to right; the last one is EndOfTutorial.
/// </summary>
internal class TutorialLevelPiece : LevelPiece, ISubject
{
	private static TutorialLevelPiece m_Instance;
	private List<ITutorialPieceGUIObserver> m_Observers = new List<ITutorialPieceGUIObserver>();
	private List<Transform> m_Nodes = new List<Transform>();
	private int m_NextNode;

	/// <summary>
	/// Null until Init, so when the run has no tutorial the HUD finds nothing to register with.
	/// </summary>
	public static ISubject SubjectInstance { get { return m_Instance; } }

	void ISubject.RegisterObserver(IObserver a_Observer) { m_Observers.Add(a_Observer as ITutorialPieceGUIObserver); }

	/// <summary>
	/// Runs on every spawn, possibly while the piece is still inactive.
	/// </summary>
	public void Init()
	{
		m_Instance = this;
		m_Length = GetComponentsInChildren<BoxCollider>(true)[0].size.x;
		m_Nodes.Clear();
		foreach (Transform child in transform)
		{
			if (Enum.IsDefined(typeof(Tutorials), child.name))
			{
				m_Nodes.Add(child);
			}
		}
	}

	public void Restart()
	{
		m_NextNode = 0;
	}

	public override void Scroll(float aDistance)
	{
		base.Scroll(aDistance);
		if (m_NextNode < m_Nodes.Count && m_Nodes[m_NextNode].position.x <= Game.Instance.Player.GetPosition().x)
		{
			Tutorials step = (Tutorials)Enum.Parse(typeof(Tutorials), m_Nodes[m_NextNode++].name);
			Game.Instance.SetCurrentTutorial(step);
			// Hints are named like the steps, except Intro, Outro and one hint for both halves of
			// the double jump and the pile drive.
			GUITutorialTypes hint = step == Tutorials.Introduction ? GUITutorialTypes.Intro : step == Tutorials.EndOfTutorial ? GUITutorialTypes.Outro : (GUITutorialTypes)Enum.Parse(typeof(GUITutorialTypes), step.ToString().TrimEnd('1', '2'));
			for (int i = 0; i < m_Observers.Count; ++i)
			{
				m_Observers[i].ShowTutorial(hint);
			}
		}
	}
}
