using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Pools HowManyToPool copies of every roof and gap pattern prefab and hands out inactive ones of
/// the asked difficulty, drawn by Probability.
/// </summary>
internal class PatternFactory
{
	private List<RoofObjectPattern> m_RoofPatterns = new List<RoofObjectPattern>();
	private List<GapObjectPattern> m_GapPatterns = new List<GapObjectPattern>();

	public void Init()
	{
		foreach (Object prefab in Resources.LoadAll("Prefabs/RoofPatterns"))
		{
			Pool(prefab, m_RoofPatterns);
		}
		foreach (Object prefab in Resources.LoadAll("Prefabs/GapPatterns"))
		{
			Pool(prefab, m_GapPatterns);
		}
		m_RoofPatterns.Sort(new SortRoofPattern());
		m_GapPatterns.Sort(new SortGapPattern());
	}

	/// <summary>
	/// ObjectPattern.Init leaves each copy inactive, which marks it free.
	/// </summary>
	private void Pool<T>(Object aPrefab, List<T> aPatterns) where T : ObjectPattern
	{
		for (int i = 0; i < ((GameObject)aPrefab).GetComponent<T>().HowManyToPool; i++)
		{
			T pattern = ((GameObject)Object.Instantiate(aPrefab)).GetComponent<T>();
			pattern.Init();
			aPatterns.Add(pattern);
		}
	}

	/// <summary>
	/// A negative length takes any length; otherwise the length must match exactly.
	/// </summary>
	public RoofObjectPattern GetRoofObjectPattern(Difficulty aDifficulty, float aLength)
	{
		return Draw(m_RoofPatterns, aDifficulty, aLength);
	}

	public GapObjectPattern GetGapPattern(Difficulty aDifficulty)
	{
		return Draw(m_GapPatterns, aDifficulty, -1f);
	}

	/// <summary>
	/// Roulette pick over the free copies that fit, like DifficultySpawnrates; each free copy
	/// weighs its Probability.
	/// </summary>
	private T Draw<T>(List<T> aPatterns, Difficulty aDifficulty, float aLength) where T : ObjectPattern
	{
		List<T> fits = aPatterns.FindAll(p => !p.gameObject.activeSelf && p.Difficulty == aDifficulty && (aLength < 0f || p.Length == aLength));
		float total = 0f;
		for (int i = 0; i < fits.Count; i++)
		{
			total += fits[i].Probability;
		}
		float roll = Random.Range(0f, total);
		float sum = 0f;
		for (int i = 0; i < fits.Count; i++)
		{
			sum += fits[i].Probability;
			if (roll <= sum)
			{
				return fits[i];
			}
		}
		return fits[fits.Count - 1];
	}
}
