/*
 * Assembles one level piece from pooled parts: an optional building front, a roof brick, a roof
 * pattern and a gap pattern. Init puts each part under this piece and lays them out left to right,
 * summing their lengths into m_Length. ChangePattern swaps the roof pattern in place. Deactivate
 * unparents and hides every part, so the factory, which only hands out inactive parts, can reuse
 * them.
 */
using UnityEngine;

internal class ConstructedLevelPiece : LevelPiece
{
	private GapObjectPattern m_Gap;
	private LevelBrick m_Brick;
	private BuildingFront m_Front;
	private RoofObjectPattern m_Pattern;

	public void Init(BuildingFront aFront, LevelBrick aBrick, RoofObjectPattern aPattern, GapObjectPattern aGap, Vector3 aStartPos)
	{
		aBrick.gameObject.SetActive(true);
		aPattern.gameObject.SetActive(true);
		aGap.gameObject.SetActive(true);
		if (aFront != null)
		{
			aFront.gameObject.SetActive(true);
			aFront.transform.parent = transform;
			m_Front = aFront;
			// The factory sets x above zero only when the roof steps up after a zero-length gap;
			// the front is then pushed right by its own length.
			if (aStartPos.x > 0f)
			{
				m_Front.transform.position += Vector3.right * m_Front.Length;
			}
			// Once a front is used, it decides where the roof starts, and its x seeds m_Length.
			// Example: start x 10, pattern 50 and gap 8 give a length of 68, with the gap placed
			// at x 60.
			aStartPos = aFront.GetStartPos();
			m_Length = aStartPos.x;
		}
		m_Length += aPattern.Length + aGap.Length;
		aBrick.transform.position = aStartPos;
		aPattern.transform.position = aStartPos;
		aGap.transform.position = aStartPos + Vector3.right * aPattern.Length;
		aBrick.transform.parent = transform;
		aPattern.transform.parent = transform;
		aGap.transform.parent = transform;
		m_Gap = aGap;
		m_Brick = aBrick;
		m_Pattern = aPattern;
		m_Pattern.Activate();
	}

	public GapObjectPattern Gap
	{
		get
		{
			return m_Gap;
		}
	}

	public RoofObjectPattern RoofPattern
	{
		get
		{
			return m_Pattern;
		}
	}

	public void ChangePattern(RoofObjectPattern aPattern)
	{
		// The old pattern gives its pooled objects back before it is hidden, and the new one takes
		// its position.
		m_Pattern.Deactivate();
		m_Pattern.transform.parent = null;
		m_Pattern.gameObject.SetActive(false);
		aPattern.transform.position = m_Pattern.transform.position;
		aPattern.transform.parent = transform;
		aPattern.gameObject.SetActive(true);
		aPattern.Activate();
		m_Pattern = aPattern;
		foreach (RoofObject roofObject in gameObject.GetComponentsInChildren<RoofObject>(true))
		{
			roofObject.Restart();
		}
	}

    public override void Deactivate()
	{
		if (m_Front != null)
		{
			// The front goes back to the shared garage at the origin, ready for the next
			// GetBuildingFront.
			m_Front.gameObject.transform.position = Vector3.zero;
			m_Front.transform.parent = Game.Instance.PooledRoofComponentsGarage;
			m_Front.gameObject.SetActive(false);
			m_Front = null;
		}
		m_Pattern.Deactivate();
		m_Gap.Deactivate();
		m_Brick.transform.parent = null;
		m_Pattern.transform.parent = null;
		m_Gap.transform.parent = null;
		m_Brick.gameObject.SetActive(false);
		m_Pattern.gameObject.SetActive(false);
		m_Gap.gameObject.SetActive(false);
		base.Deactivate();
	}
}
