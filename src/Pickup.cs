/*
 * Base for collectible roof objects. Each carries a PickupTypes tag set by its subclass, can be
 * pulled toward a player by a magnet, and keeps an optional ToRotate child turned to a rotation
 * shared across the game. Take starts removal and returns a value the subclass defines, 0 here.
 * When PitchSound is on, removal first sets the audio pitch from the game and reports the pitched
 * pickup before running the base removal.
 */
using UnityEngine;

public class Pickup : RoofObject
{
	protected Player		magnet = null;
	protected PickupTypes	m_Type = new PickupTypes();
	public bool AttractedByMagnet;
	public bool PitchSound;
	private Transform m_ToRotate;

	public override void Init()
	{
		base.Init();
		if(m_ToRotate == null)
		{
			m_ToRotate = transform.Find("ToRotate");
		}
	}

	protected void Update()
	{
		if (magnet != null)
		{
			// A dying player releases the pickup, which then stays where it stopped.
			if(magnet.IsDying())
			{
				magnet = null;
			}
			else
			{
				// Aims one unit above the player and moves at MagnetPower units per second.
				transform.position = Vector3.MoveTowards(transform.position, magnet.GetPosition() + Vector3.up * 1, Game.Instance.GameConstants.MagnetPower * Time.deltaTime);
			}
		}

		if(m_ToRotate)
		{			
			m_ToRotate.rotation = Game.Instance.GetRupeeRotation();
		}
	}

	public override void Restart()
	{
		base.Restart();
		magnet = null;
		audio.pitch = 1;
		// A "ToRotate" child, when there is one, is reset to the root's pose.
		if(m_ToRotate)
		{
			m_ToRotate.position = gameObject.transform.position;
			m_ToRotate.rotation = gameObject.transform.rotation;
		}
	}
	protected override void StartRemove ()
	{
		if(PitchSound)
		{
			audio.pitch = Game.Instance.GetPickupPitch();
			Game.Instance.PickedUpPitchedPickup();
		}
		base.StartRemove();
	}

	public void Attract(Player playerDaMagnet)
	{
		// Pickups not marked AttractedByMagnet ignore the call and keep their current target.
		if(AttractedByMagnet)
		{
			magnet = playerDaMagnet;
		}
	}

	public PickupTypes GetPickupType()
	{
		return m_Type;
	}
	
	public virtual float Take()
	{
		StartRemove();
		return 0.0f;
	}
}
