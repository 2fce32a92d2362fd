/*
 * Pursuer that follows the player as an observer registered with Player.SubjectInstance, answering
 * chase, jump, dash, catch and crash notifications with animations and a new target offset. Each
 * frame, Update moves a stored position toward the player plus that offset at CopFollowSpeed,
 * turns to face the player unless the offset is zero, and writes the position to the transform.
 * Start finds the object named Player, which ActivateChase and Update depend on, and saves the
 * starting rotation. DeactivateChase sends the chaser far left, and it switches itself off once
 * more than 50 units away.
 */
using UnityEngine;

internal class PlayerChaser : MonoBehaviour, IChaserPlayerObserver
{
	float m_AnimationSpeed = 1.0f;
	Vector3 m_Position;
	Vector3 m_WantedOffset;
	Player m_PlayerToFollow;
	bool m_IsLeavingScreen = false;
	bool m_LethalMode = false;
	Quaternion startRot;

	public void ActivateChase(bool lethalMode, float speed)
	{
		m_LethalMode = lethalMode;
		m_IsLeavingScreen = false;
		// The run animation speeds up 1% per unit of speed, so a speed of 50 gives 1.5.
		m_AnimationSpeed = 1.0f + speed * 0.01f;
		animation["Run"].speed = m_AnimationSpeed;
		animation.CrossFade("Run");
		// Only a non-lethal chase that starts while the chaser is inactive teleports it to
		// CopChaseStartDistance behind the player; otherwise it moves on from its current
		// position.
		if(!lethalMode && !gameObject.activeSelf)
		{
			m_Position = m_PlayerToFollow.GetPosition() + Vector3.left * Game.Instance.GameConstants.CopChaseStartDistance;
			gameObject.SetActive(true);
		}
		m_WantedOffset = GetOffset();
	}
	
	public void DeactivateChase()
	{
		m_IsLeavingScreen = true;
		// The 100-unit target lies beyond the 50-unit cutoff in Update, so the chaser deactivates
		// while still heading away.
		m_WantedOffset = Vector3.left * 100.0f;
	}
	
	public void Unreachable()
	{
		m_WantedOffset = Vector3.left * Game.Instance.GameConstants.CopChaseStartDistance;
	}
	
	public void Reachable()
	{
		animation.CrossFade("Run");
		m_WantedOffset = GetOffset();
	}

	public void Jumped()
	{
		animation.Rewind("Jump");
		animation.CrossFade("Jump");
	}
	
	public void Landed()
	{
		animation.CrossFade("Run", 0.5f);
	}

	public void Dashed()
	{
		animation.CrossFade("Dash", 0.2f);
		// The queued run plays 1.75 times faster than normal, for example 1.75 at animation speed
		// 1.
		AnimationState state = animation.CrossFadeQueued("Run", 0.2f);
		state.speed = m_AnimationSpeed * 1.75f;
	}
	
	public void StoppedDashing()
	{
		animation.CrossFade("Run");
	}

	public void Caught()
	{	
		// Restores the rotation saved in Start, and the zero offset stops Update from turning, so
		// the catch plays on the player in that pose.
		transform.rotation = startRot;
		m_WantedOffset = Vector3.zero;
		animation.CrossFade("Catching", 0.3f, PlayMode.StopAll);
		animation.CrossFadeQueued("CatchLoop");
	}

	public void PlayerCrashed()
	{	
		m_WantedOffset = Vector3.left * 2.0f;
		animation.CrossFade("Laughing");
	}

	public void DeactivateChaser()
	{
		gameObject.SetActive(false);
	}

	private void Start()
	{
		m_PlayerToFollow = GameObject.Find("Player").GetComponent<Player>();
		Player.SubjectInstance.RegisterObserver(this);
		startRot = transform.rotation;
	}

	private void Update()
	{
		m_Position = Vector3.MoveTowards(m_Position, m_PlayerToFollow.GetPosition() + m_WantedOffset, Game.Instance.GameConstants.CopFollowSpeed * Time.deltaTime);
		if(m_WantedOffset.magnitude != 0.0f)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation((m_PlayerToFollow.GetPosition() - m_Position).normalized, Vector3.up), 300.0f * Time.deltaTime);
		}
		UpdatePosition();

		if(m_IsLeavingScreen) 
		{
			if((m_Position - m_PlayerToFollow.GetPosition()).magnitude > 50.0f)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	private void UpdatePosition()
	{
		gameObject.transform.position = m_Position;
	}
	
	private Vector3 GetOffset()
	{
		// Lethal mode stays 0.75 units closer: with a CopDistance of 3, the offset is 2.25 left of
		// the player.
		return Vector3.left * (Game.Instance.GameConstants.CopDistance - (m_LethalMode ? 0.75f : 0));
	}
}
