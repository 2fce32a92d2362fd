/*
 * Resolves the player's collisions on each call by comparing where a feet sphere and a face sphere
 * are now with where they were on the previous call. Init must run first to find both spheres and
 * the Player. ResolveCollisions then grounds, aligns or drops the player using the feet sphere.
 * After that it sweeps the face or feet sphere for walls, obstacles, roof objects, lane blocks,
 * pile-drive targets, pickups and magnet attraction. Most contacts go through HitObject, which
 * branches on the collider's tag and calls into Player to kill, reward, knock back or ground it.
 */
using UnityEngine;

/// <summary>
/// Handles all collisions. By doing collisions this way we can have a more interactive enviroment
/// and less predefined rules since the levels can be trash and still work, 100% gameplay not static limited geometry.
/// </summary>
public class CollisionHandler : MonoBehaviour
{
	/// <summary>
	/// Each query picks one of these masks: the ground masks decide landing and lane blocking, the
	/// roof masks feed obstacle and pickup checks, and m_FalldownMask marks surfaces whose contact
	/// kills the player.
	/// </summary>
	public LayerMask m_GroundLayerMask;
	public LayerMask m_GroundAndRoofObjectsLayerMask;
	public LayerMask m_OnlyRoofObstacleMask;
	public LayerMask m_OnlyRoofPickupsMask;
	public LayerMask m_RoofObjects;
	public LayerMask m_FalldownMask;
	public LayerMask m_PiledrivableGround;
	
	/// <summary>
	/// Stored shifted left by the world scroll, so the next sweep starts where the scrolled world
	/// was relative to the player.
	/// </summary>
	private Vector3 m_PreviousFeetPosition;
	private Vector3 m_CurrentFeetPosition;
	private Transform m_FeetSphereTransform;
	/// <summary>
	/// The default is replaced in Init by the radius of the actual SphereCollider.
	/// </summary>
	private float m_FeetSphereRadius = 0.35f;
	
	private Vector3 m_CurrentFacePosition;
	private Vector3 m_PreviousFacePosition;
	private Transform m_FaceSphereTransform;
	private float m_FaceSphereRadius = 0.35f;

	/// <summary>
	/// Normalized feet displacement since the last call; only its y sign is read, and a negative
	/// value means descending.
	/// </summary>
	private Vector3 m_Direction;

	/// <summary>
	/// Z displacement of the feet, nonzero while changing lanes; its sign picks the strafe
	/// direction.
	/// </summary>
	private float m_StrafeMovement;

	private Player m_Player;

	/// <summary>
	/// Positive when the feet dropped: a previous y of 2.0 and a current y of 1.6 give 0.4, which
	/// is used as the downward cast length.
	/// </summary>
	private float m_MovedInY;
	private float m_MoveBackInX;

	private bool m_GoingDownwards = true;
	/// <summary>
	/// Sampled from Player at the start of each resolution and cleared at its end, so a pile drive
	/// counts for one resolution only.
	/// </summary>
	private bool m_PileDrove = false;

	public void Init(GameObject a_PlayerGameObject)
	{
		m_Player = a_PlayerGameObject.GetComponent<Player>();
		// The feet sphere is a child named LandCollider, but the face sphere is found scene-wide
		// by name; both objects need a SphereCollider for the radius reads to succeed.
		m_FeetSphereTransform = a_PlayerGameObject.transform.Find("LandCollider").transform;
		m_FeetSphereRadius = m_FeetSphereTransform.GetComponent<SphereCollider>().radius;
		// Seeding the previous feet position keeps the first resolution from measuring a
		// displacement from the origin.
		m_PreviousFeetPosition = m_FeetSphereTransform.position;

		m_FaceSphereTransform = GameObject.Find("PickupAndKillCollider").transform;
		m_FaceSphereRadius = m_FaceSphereTransform.GetComponent<SphereCollider>().radius;

	}

	public void ResolveCollisions(float a_ScrolledWorldInX)
	{

		// Returning here also skips updating the previous positions, so the next resolution
		// measures from the last stored ones.
		if(m_Player.IsDying() || m_Player.IsWaitingToStart())
		{
			return;
		}

		m_CurrentFeetPosition = m_FeetSphereTransform.position;

		m_StrafeMovement = m_CurrentFeetPosition.z - m_PreviousFeetPosition.z;

		m_MoveBackInX = a_ScrolledWorldInX;

		m_MovedInY = m_PreviousFeetPosition.y - m_CurrentFeetPosition.y;

		m_Direction = (m_CurrentFeetPosition - m_PreviousFeetPosition).normalized;
		m_PileDrove = m_Player.PileDrived();

		if(!m_Player.IsGrounded())
		{
			CheckForGround();
		}
		else
		{
			CheckForFallOrAllign();
		}

		m_CurrentFacePosition = m_FaceSphereTransform.position;

		// With feet at x=0 and a scroll of 0.5, x=-0.5 is stored, and the rightward sweep of
		// length 0.5 then covers the span the world moved past the player.
		Vector3 moveBack = Vector3.left * m_MoveBackInX;

		m_PreviousFeetPosition = m_CurrentFeetPosition + moveBack;
		m_PreviousFacePosition = m_CurrentFacePosition + moveBack;

		CheckForObstaclesAndPickups();

		m_PileDrove = false;

	}


	RaycastHit[] hits;
	Collider[] overlappingColliders;
	RaycastHit hit;
	void CheckForGround()
	{

		// Only a descending player can land. The cast starts at the previous height (feet raised
		// by m_MovedInY) and sweeps down that same distance, so ground crossed during the step is
		// still found.
		if(m_Direction.y < 0f)
		{
			bool groundHit = false;

			if(m_PileDrove)
			{
				hits = Physics.SphereCastAll(m_CurrentFeetPosition + (Vector3.up * m_MovedInY), m_FeetSphereRadius, Vector3.down, m_MovedInY, m_GroundLayerMask);

				if(hits.Length > 0)
				{
					groundHit = true;
					// If any hit is a DashableObstacle, HitObject handles it with x 0 and this
					// branch does not ground the player.
					bool wasSpecifiedHit = false;
					for(int i = 0; i < hits.Length; i++)
					{
						if(hits[i].collider.tag == "DashableObstacle")
						{
							HitObject(hits[i].collider, 0f);
							wasSpecifiedHit = true;
						}
					}

					if(!wasSpecifiedHit)
					{
						int highestObjectIndex = 0;
						float highestY = -1000f;

						for(int i = 0; i < hits.Length; i++)
						{
							if(hits[i].point.y > highestY)
							{
								highestObjectIndex = i;
								highestY = hits[i].point.y;
							}

							// Ground is called as the running maximum rises, so the last call uses
							// the highest hit point.
							m_Player.Ground(hits[highestObjectIndex].point.y);
						}
					}
				}
			}
			else if(Physics.SphereCast(m_CurrentFeetPosition + (Vector3.up * m_MovedInY), m_FeetSphereRadius, Vector3.down, out hit, m_MovedInY, m_GroundLayerMask))
			{
				groundHit = true;
				m_Player.Ground(hit.point.y);
			}

			if(!groundHit)
			{
				// A fallback for a sweep that found nothing because the sphere already overlaps
				// ground.
				overlappingColliders = Physics.OverlapSphere(m_CurrentFeetPosition, m_FeetSphereRadius, m_GroundLayerMask);

				if(overlappingColliders.Length > 0)
				{
					// Starts 2 units above the feet and reaches 2.01 down, just past the feet
					// center, to find the top surface.
					if(Physics.Raycast(m_CurrentFeetPosition + (Vector3.up * 2f), Vector3.down, out hit, 2.01f, m_GroundLayerMask))
					{
						m_Player.Ground(hit.point.y);
					}
				}
			}

			if(!m_Player.IsGrounded())
			{

				// Starts one extra unit higher and reaches 0.1 further than the ground sweep, so
				// falldown surfaces near the feet also count.
				if(Physics.SphereCast(m_CurrentFeetPosition + (Vector3.up * (m_MovedInY + 1f)), m_FeetSphereRadius, Vector3.down, out hit, m_MovedInY + 1.1f, m_FalldownMask))
				{
					m_Player.Kill(PlayerWaysToDie.FELLOFFBUILDING);
				}
			}
		}
	}

	/// <summary>
	/// A grounded player stays snapped to the ground while the feet sphere overlaps it. If it
	/// overlaps but the short ray misses, nothing changes. No overlap makes the player fall.
	/// </summary>
	void CheckForFallOrAllign()
	{
		overlappingColliders = Physics.OverlapSphere(m_CurrentFeetPosition, m_FeetSphereRadius, m_GroundLayerMask);
			
		if(overlappingColliders.Length > 0)
		{
			if(Physics.Raycast(m_CurrentFeetPosition + (Vector3.up * m_FeetSphereRadius), Vector3.down, out hit, m_FeetSphereRadius, m_GroundLayerMask))
			{
				m_Player.AllignWithGround(hit.point.y);
			}
		}
		else
		{
			m_Player.MakeFall();
		}
	}

	void CheckForObstaclesAndPickups()
	{
		// A sliding player sweeps the feet sphere, raised by its radius plus 0.1, instead of the
		// face sphere. Both sweep right by the scroll distance.
		hits = m_Player.IsSliding() ? Physics.SphereCastAll(m_PreviousFeetPosition + Vector3.up * (m_FeetSphereRadius + 0.1f), m_FeetSphereRadius, Vector3.right, m_MoveBackInX, m_GroundAndRoofObjectsLayerMask) : Physics.SphereCastAll(m_PreviousFacePosition, m_FaceSphereRadius, Vector3.right, m_MoveBackInX, m_GroundAndRoofObjectsLayerMask);

		for(int i = 0; i < hits.Length; i++)
		{
			HitObject(hits[i].collider, hits[i].point.x, true);
		}

		// Each stage returns once the player is dying, so later stages neither reward nor kill
		// again.
		if(m_Player.IsDying()) return;

		//MOVED UP
		if(m_MovedInY != 0f)
		{
			//Check if something blocks the player on y axis -> it could be a small obstacle landed on his head or something
			hits = Physics.SphereCastAll(m_PreviousFacePosition + (Vector3.up * m_MovedInY), m_FaceSphereRadius, Vector3.down, m_MovedInY, m_RoofObjects);

			for(int i = 0; i < hits.Length; i++)
			{
				HitObject(hits[i].collider, hits[i].point.x);
			}

			if(m_Player.IsDying()) return;
		}

		//STRAFING
		if(m_StrafeMovement != 0f)
		{
			// The cast starts behind the face by the strafe distance and sweeps forward to it, so
			// any ground-layer geometry crossed while changing lanes pushes the player back.
			Vector3 dir = m_StrafeMovement > 0f ? Vector3.forward : Vector3.back;

			hits = Physics.SphereCastAll(m_CurrentFacePosition - (dir * Mathf.Abs(m_StrafeMovement)), m_FaceSphereRadius, dir, Mathf.Abs(m_StrafeMovement), m_GroundLayerMask);

			if(hits.Length > 0)
			{
				m_Player.KnockBackToPreviousTrack();
			}
		}
		else
		{
			// Overlaps are checked only when not strafing. While sliding, only roof objects at the
			// feet count.
			overlappingColliders = m_Player.IsSliding() ? Physics.OverlapSphere(m_CurrentFeetPosition, m_FeetSphereRadius, m_RoofObjects) : Physics.OverlapSphere(m_CurrentFacePosition, m_FaceSphereRadius, m_GroundAndRoofObjectsLayerMask);

			for(int i = 0; i < overlappingColliders.Length; i++)
			{
				HitObject(overlappingColliders[i], overlappingColliders[i].bounds.min.x, false);
			}
		}

		if(m_Player.IsDying()) return;

		//PILEDRIVE OBSTACLES CHECK
		if(m_PileDrove)
		{
			
			// The pile-drive reach adds SmashRadius and ExtraPiledriveRadius to the face radius,
			// so nearby roof obstacles are hit too.
			overlappingColliders = Physics.OverlapSphere(m_CurrentFacePosition, m_FaceSphereRadius + Game.Instance.PlayerStats.SmashRadius + m_Player.ExtraPiledriveRadius, m_OnlyRoofObstacleMask);

			for(int i = 0; i < overlappingColliders.Length; i++)
			{
				HitObject(overlappingColliders[i], overlappingColliders[i].bounds.min.x, false);
			}

			if(m_Player.IsDying()) return;
		}

		//PICKING UP
		overlappingColliders = Physics.OverlapSphere(m_CurrentFacePosition, m_FaceSphereRadius, m_OnlyRoofPickupsMask);

		for(int i = 0; i < overlappingColliders.Length; i++)
		{
			HitObject(overlappingColliders[i], 0f);
		}

		//ATTRACTING
		if(m_Player.IsMagnetic() && !m_Player.IsIndoors())
		{
			// Attraction uses the magnet radius and works only outdoors. Every collider on the
			// pickups mask is assumed to carry a Pickup.
			overlappingColliders = Physics.OverlapSphere(m_CurrentFacePosition, Game.Instance.PlayerStats.MagnetRadius, m_OnlyRoofPickupsMask);

			for(int i = 0; i < overlappingColliders.Length; i++)
			{
				AttractObject(overlappingColliders[i].GetComponent<Pickup>());
			}
		}
	}

	private void AttractObject(Pickup pickup)
	{
		pickup.Attract(m_Player);

	}

	private string tagOfCollider;
	/// <summary>
	/// Colliders whose tag matches no branch are ignored. xPoint is the contact x that
	/// AllignWithWall uses when the player dies against a wall.
	/// </summary>
	private void HitObject(Collider collider, float xPoint, bool aMainMovementCheck = false)
	{
		tagOfCollider = collider.tag;

		if(tagOfCollider == "Platform")
		{
			bool knockedBack = false;

			Helper.ClearBallz();

			//Only if the player tries to move left or right he can get knocked back by the sides of platforms
			if(m_StrafeMovement != 0f && Game.Instance.GameConstants.CloseCallKnockBack)
			{


				//Force field collisions

				Vector3 ForceFieldBallPositionOne = m_CurrentFacePosition;
				// Two probes sit 0.35 to either side in z at the contact x. A probe that finds no
				// ground means the player is at a platform edge, not inside a wall.
				ForceFieldBallPositionOne.x = xPoint;
				ForceFieldBallPositionOne.z += 0.35f;

				Vector3 ForceFieldBallPositionTwo = m_CurrentFacePosition;
				ForceFieldBallPositionTwo.x = xPoint;
				ForceFieldBallPositionTwo.z -= 0.35f;

				//Check if there is no ground on the edges -.- takes care of being allowed to be on edge of platform
				if(Physics.OverlapSphere(ForceFieldBallPositionOne, 0.15f, m_GroundLayerMask).Length == 0)
				{
					knockedBack = true;
					// If the player is moving toward the empty side it hits the edge; otherwise it
					// is sent back to its previous track.
					if(m_StrafeMovement > 0f)
					{
						m_Player.HitEdge();
					}
					else
					{
						m_Player.KnockBackToPreviousTrack();
					}
				}

				if(!knockedBack && Physics.OverlapSphere(ForceFieldBallPositionTwo, 0.15f, m_GroundLayerMask).Length == 0)
				{
					knockedBack = true;

					if(m_StrafeMovement < 0f)
					{
						m_Player.HitEdge();
					}
					else
					{
						m_Player.KnockBackToPreviousTrack();
					}
				}
			}

			// Without strafing, or with both probes on ground, a platform contact is a wall hit.
			if(!knockedBack)
			{
				m_Player.AllignWithWall(xPoint);
				m_Player.Kill(PlayerWaysToDie.HITWALL);
			}
		}
		else if(tagOfCollider == "Pickup")
		{
			Pickup pickup = collider.gameObject.GetComponent<Pickup>();
			float powerUpTime = 0f;
			// The meaning of Take's return value depends on the type: a money amount (truncated to
			// int), a magnet duration or an energy amount.
			powerUpTime = pickup.Take();
			if(pickup.GetPickupType() == PickupTypes.Rupex)
			{
				m_Player.GiveMoney((int)powerUpTime);
			}
			else if(pickup.GetPickupType() == PickupTypes.Magnet)
			{
				
				m_Player.ActivateMagnetTime(powerUpTime);
			}
			else if(pickup.GetPickupType() == PickupTypes.FuckDaPolice)
			{
				m_Player.EvadedPolice(true);
			}
			else if(pickup.GetPickupType() == PickupTypes.EnergyDrink)
			{
				m_Player.GiveEnergy(powerUpTime, true);
			}
			else if (pickup.GetPickupType() == PickupTypes.LotteryTicket)
			{
				Game.Instance.EnterBonusMode(false);
			}
		}
		else if(tagOfCollider == "DashableObstacle")
		{
			DashableObstacle obstacle = collider.gameObject.GetComponent<DashableObstacle>();
			if(m_Player.IsOrJustWasDashing())
			{
				m_Player.DashedObject();
				m_Player.GiveDestructionPoints(1, true);
				m_Player.HitShit(false);
			}
			else if(m_PileDrove)
			{
				if(!obstacle.OnlyDashable)
				{
					m_Player.PileDroveObjects(1);
					m_Player.GiveDestructionPoints(1, true);
				}
				else return;
			}
			else
			{
				m_Player.HitObstacle();
			}

			// The obstacle is passed through even after HitObstacle, and a room gate toggles
			// indoors only while the player is alive.
			obstacle.DashTrough();

			if(obstacle.GateToRoom && !m_Player.IsDying())
			{
				m_Player.ToggleIndoor();
			}

		}
		else if(tagOfCollider == "Obstacle")
		{

			m_Player.HitObstacle();
		}
		else if(tagOfCollider == "Gangstah")
		{
			Gangster gangstah = collider.gameObject.GetComponent<Gangster>();

			// A shielded gangster can only be knocked over by a pile drive, which puts the player
			// on top of its bounds and then makes it fall.
			if(gangstah.HasShield)
			{
				if(m_PileDrove)
				{
					m_Player.Ground(collider.bounds.max.y);
					m_Player.MakeFall();
					gangstah.KnockOver();
					m_Player.GiveDestructionPoints(2, true);
				}
				else
				{
					gangstah.PlayVictoryAnimation();
					m_Player.AllignWithWall(xPoint);
					m_Player.Kill(PlayerWaysToDie.HITWALL);
				}
			}
			else if(m_Player.IsOrJustWasDashing() || m_PileDrove)
			{
				if(m_Player.IsOrJustWasDashing())
				{
					m_Player.HitShit(true);
				}
				else
				{
					m_Player.Ground(collider.bounds.max.y);
					m_Player.MakeFall();
				}
				m_Player.GiveDestructionPoints(2, true);
				gangstah.KnockOver();
			}
			else
			{
				gangstah.PlayVictoryAnimation();
				m_Player.AllignWithWall(xPoint);
				m_Player.Kill(PlayerWaysToDie.HITWALL);
			}
		}
	}

	public void Reset()
	{
	}
}
