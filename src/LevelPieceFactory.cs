/*
 * Builds level pieces from pools it fills once in Init: building fronts grouped by height type,
 * side buildings, and bricks keyed by their exact length. GetRandomPiece chains pieces together by
 * remembering the previous gap, height and brick. From them it picks the new roof height, decides
 * whether a front is needed, and sets the previous brick's roof stop. Pooled parts count as free
 * while their GameObject is inactive, and ConstructedLevelPiece.Deactivate frees them again. Reset
 * clears the chain so the next piece is built as a first piece.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LumenWorks.Framework.IO.Csv;

internal class LevelPieceFactory
{
	private HeightTypes m_CurrentHeight;
	private HeightTypes m_PreviousHeight;
	private List<List<BuildingFront>> m_Fronts = new List<List<BuildingFront>>();
	private Dictionary<float, List<LevelBrick>> m_Bricks = new Dictionary<float, List<LevelBrick>>();
	private PatternFactory m_PatternFactory = new PatternFactory();
	private GapObjectPattern m_PreviousGap;
	private LevelBrick m_PreviousBrick;
	private DifficultySpawnrates m_DifficultySpawnRates = new DifficultySpawnrates();
	private List<SideBuildings> m_SideBuildings = new List<SideBuildings>();

	public void Init()
	{
		m_PatternFactory.Init();
		m_PreviousHeight = m_CurrentHeight = HeightTypes.Low;
		for (int i = 0; i < Enum.GetNames(typeof(HeightTypes)).Length; i++)
		{
			m_Fronts.Add(new List<BuildingFront>());
		}
		for (int j = 0; j < Enum.GetNames(typeof(HeightTypes)).Length; j++)
		{
			m_Fronts.Add(new List<BuildingFront>());
		}
		UnityEngine.Object[] frontPrefabs = Resources.LoadAll("Prefabs/BuildingFronts");
		for (int i = 0; i < frontPrefabs.Length; i++)
		{
			// Six copies of each front are pooled.
			for (int copy = 0; copy < 6; copy++)
			{
				GameObject frontObject = (GameObject)UnityEngine.Object.Instantiate(frontPrefabs[i]);
				BuildingFront front = frontObject.GetComponentInChildren<BuildingFront>();
				m_Fronts[(int)front.HeightType].Add(front);
				frontObject.transform.parent = Game.Instance.PooledRoofComponentsGarage;
				frontObject.SetActive(false);
			}
		}
		bool tutorialWillRun = (!SavedStuff.Instance.FinishedTutorial || Game.Instance.GameConstants.ForceTutorial) && !Game.Instance.GameConstants.SkipTutorialEvenIfNotFinished;
		UnityEngine.Object[] sidePrefabs = Resources.LoadAll("Prefabs/SideObjects");
		for (int i = 0; i < sidePrefabs.Length; i++)
		{
			// When the tutorial will run, two copies of each side building are pooled instead of
			// one.
			for (int copy = 0; copy < (tutorialWillRun ? 2 : 1); copy++)
			{
				GameObject sideObject = (GameObject)UnityEngine.Object.Instantiate(sidePrefabs[i]);
				SideBuildings sideBuildings = sideObject.GetComponentInChildren<SideBuildings>();
				sideObject.SetActive(false);
				sideObject.transform.parent = Game.Instance.PooledRoofComponentsGarage;
				m_SideBuildings.Add(sideBuildings);
			}
		}
		UnityEngine.Object[] brickPrefabs = Resources.LoadAll("Prefabs/RoofBricks");
		for (int i = 0; i < brickPrefabs.Length; i++)
		{
			GameObject brickObject = (GameObject)UnityEngine.Object.Instantiate(brickPrefabs[i]);
			// Enough copies to span the right border, capped at 12, plus the original. Example:
			// border 60 and length 25 give 2 + 1 bricks; length 4 gives 12 + 1.
			int copies = (int)(Game.Instance.rightBorder / brickObject.GetComponentInChildren<LevelBrick>().Length);
			copies = Math.Min(copies, 12);
			for (int copy = 0; copy < copies; copy++)
			{
				AddBrick((GameObject)UnityEngine.Object.Instantiate(brickObject));
			}
			AddBrick(brickObject);
		}
		m_DifficultySpawnRates.Init();
	}

	/// <summary>
	/// Bricks are grouped by Length, so GetBrick can only serve a pattern whose Length exactly
	/// matches a pooled brick's length.
	/// </summary>
	private void AddBrick(GameObject aBrick)
	{
		LevelBrick brick = aBrick.GetComponentInChildren<LevelBrick>();
		if (!m_Bricks.ContainsKey(brick.Length))
		{
			m_Bricks.Add(brick.Length, new List<LevelBrick>());
		}
		m_Bricks[brick.Length].Add(brick);
		aBrick.transform.parent = Game.Instance.PooledRoofComponentsGarage;
		aBrick.SetActive(false);
	}

	public ConstructedLevelPiece GetRandomPiece(District aDistrict, Difficulty aDifficulty)
	{
		Difficulty difficulty;
		// Bonus skips the weighted roll and uses its own patterns.
		if (aDifficulty != Difficulty.Bonus)
		{
			difficulty = m_DifficultySpawnRates.GetWhatDifficultyToSpawnFrom(aDifficulty);
		}
		else
		{
			difficulty = aDifficulty;
		}
		GameObject gameObject = new GameObject();
		ConstructedLevelPiece constructedLevelPiece = gameObject.AddComponent<ConstructedLevelPiece>();
		RoofObjectPattern roofObjectPattern = m_PatternFactory.GetRoofObjectPattern(difficulty, -1f);
		GapObjectPattern gapPattern = m_PatternFactory.GetGapPattern(difficulty);
		BuildingFront aFront = null;
		bool needsFront = true;
		Vector3 aStartPos = Vector3.zero;
		if (m_PreviousGap != null)
		{
			if (m_PreviousGap.AllowRandomHeightAfter)
			{
				// On Easy and Bonus, a random jump straight from Low to High is softened to
				// Medium.
				m_CurrentHeight = (HeightTypes)UnityEngine.Random.Range(0, Enum.GetNames(typeof(HeightTypes)).Length);
				if (aDifficulty == Difficulty.Easy || aDifficulty == Difficulty.Bonus)
				{
					if (m_CurrentHeight == HeightTypes.High && m_PreviousHeight == HeightTypes.Low)
					{
						m_CurrentHeight = HeightTypes.Medium;
					}
				}
			}
			else
			{
				// The gap's fixed height step is clamped to the enum's index range. Example: index
				// 1 plus a step of 3 becomes the last index.
				m_CurrentHeight = (HeightTypes)((int)m_CurrentHeight + m_PreviousGap.HeightChange);
				m_CurrentHeight = (HeightTypes)Math.Max(0, (int)m_CurrentHeight);
				m_CurrentHeight = (HeightTypes)Mathf.Min(Enum.GetNames(typeof(HeightTypes)).Length - 1, (int)m_CurrentHeight);
			}
			// A zero-length gap joins the roofs directly, so no front is needed unless the roof
			// rises. Each height step down lowers the start by 3. Example: gap y 20 and two steps
			// down give y 14.
			if (m_PreviousGap.Length == 0f)
			{
				if (m_PreviousHeight >= m_CurrentHeight)
				{
					needsFront = false;
					aStartPos = ((m_PreviousHeight == m_CurrentHeight) ? Vector3.up * m_PreviousGap.transform.position.y : Vector3.up * (m_PreviousGap.transform.position.y - ((int)m_PreviousHeight - (int)m_CurrentHeight) * 3f));
				}
				else
				{
					// Rising with no gap keeps the front, and this x flags Init to push it right
					// by its length.
					aStartPos.x = 999f;
				}
			}
		}
		else
		{
			needsFront = false;
			// The first piece after Init or Reset has no front and starts at a fixed height.
			aStartPos.y = 17.5f;
		}
		if (needsFront)
		{
			// This may return null when every front of that height is in use; Init then uses
			// aStartPos as it is.
			aFront = GetBuildingFront();
		}
		gameObject.name = "LevelPieceFromHell" + roofObjectPattern.name;
        if (m_PreviousGap != null) {
			// The previous brick shows its roof stop unless the roof continues flush at the same
			// height across a zero-length gap.
			bool aRoofStopActiveBool = m_PreviousGap.Length != 0 || m_CurrentHeight.CompareTo(m_PreviousHeight) != 0;
			m_PreviousBrick.RoofStopActive(aRoofStopActiveBool);
		}
		m_PreviousBrick = GetBrick(roofObjectPattern.Length);
		constructedLevelPiece.Init(aFront, m_PreviousBrick, roofObjectPattern, gapPattern, aStartPos);
		// The chain state is updated only after Init, because Init and the lines above still need
		// the previous values.
		m_PreviousGap = gapPattern;
		m_PreviousHeight = m_CurrentHeight;
		constructedLevelPiece.Activate();
		return constructedLevelPiece;
	}

	public RoofObjectPattern GetBonusPatternForLength(float aLength)
	{
		return m_PatternFactory.GetRoofObjectPattern(Difficulty.Bonus, aLength);
	}

	public RoofObjectPattern GetPatternForLength(Difficulty aDifficulty, float aLength)
	{
		return m_PatternFactory.GetRoofObjectPattern(aDifficulty, aLength);
	}

	private LevelBrick GetBrick(float aLength)
	{
		List<LevelBrick> list = m_Bricks[aLength];
		for (int i = 0; i < list.Count; i++)
		{
			LevelBrick levelBrick = list[i];
			if (!levelBrick.gameObject.activeSelf)
			{
				return levelBrick;
			}
		}
		UnityEngine.Debug.LogError("Didnt find available brick for length " + aLength + ", nasty :(");
		return null;
	}

	/// <summary>
	/// Returns the first inactive front for the current height and mirrors it on z half the time.
	/// </summary>
	private BuildingFront GetBuildingFront()
	{
		for (int i = 0; i < m_Fronts[(int)m_CurrentHeight].Count; i++)
		{
			BuildingFront buildingFront = m_Fronts[(int)m_CurrentHeight][i];
			if (!buildingFront.gameObject.activeSelf)
			{
				Vector3 scale = Vector3.one;
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					scale.z = -1f;
				}
				buildingFront.gameObject.transform.localScale = scale;
				return buildingFront;
			}
		}
		return null;
	}

	public void Reset()
	{
		m_PreviousHeight = m_CurrentHeight = HeightTypes.Low;
		m_PreviousGap = null;
	}

	public SideBuildings GetSideBuilding()
	{
		// Random picks repeat until an inactive side building is found. It is then mirrored half
		// the time and detached from the garage.
		int index = UnityEngine.Random.Range(0, m_SideBuildings.Count);
		SideBuildings sideBuildings = m_SideBuildings[index];
		while (sideBuildings.gameObject.activeSelf)
		{
			index = UnityEngine.Random.Range(0, m_SideBuildings.Count);
			sideBuildings = m_SideBuildings[index];
		}
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			sideBuildings.transform.localScale = new Vector3(1f, 1f, -1f);
		}
		else
		{
			sideBuildings.transform.localScale = Vector3.one;
		}
		sideBuildings.gameObject.SetActive(true);
		sideBuildings.transform.parent = null;
		return sideBuildings;
	}
}
