using UnityEngine;
/// <summary>
/// Authored piece that starts every run and holds the room. When its "StartNode" child passes the
/// runner, the run leaves WaitingToStart, unless the tutorial piece follows and does that itself.
/// </summary>
internal class PremadeLevelPiece : LevelPiece
{
	private Transform m_StartNode;
	private bool m_UseStartNode;

	public void Init()
	{
		m_Length = GetComponentsInChildren<BoxCollider>(true)[0].size.x;
		m_StartNode = transform.Find("StartNode");
	}

	public void Restart()
	{
		m_UseStartNode = true;
	}

	public void IgnoreStartNode()
	{
		m_UseStartNode = false;
	}

	public override void Scroll(float aDistance)
	{
		base.Scroll(aDistance);
		if (m_UseStartNode && m_StartNode.position.x <= Game.Instance.Player.GetPosition().x)
		{
			m_UseStartNode = false;
			Game.Instance.SetCurrentTutorial(Tutorials.Nothing);
		}
	}
}
