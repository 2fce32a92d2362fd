/*
 * Loads a weight table from a CSV resource and uses it to pick, for the current difficulty, which
 * difficulty the next pattern is drawn from. Init must run before any roll, because it fills both
 * lists: one weight list per row and the sum of each row's weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Data;
using LumenWorks.Framework.IO.Csv;


public class DifficultySpawnrates
{
	private List<List<DifficultyPropability>> m_SpawnRatios = new List<List<DifficultyPropability>>(Enum.GetNames(typeof(Difficulty)).Length);
	private List<float> m_TotalProbabilityPerDifficulty = new List<float>();

	public DifficultySpawnrates()
	{
	}

	public void Init()
	{
		TextAsset textAsset = Resources.Load("Data/DifficultyProbabilities") as TextAsset;
		Stream stream = new MemoryStream(textAsset.bytes);
		CsvReader csvReader = new CsvReader(new StreamReader(stream), true);
		DataTable dataTable = new DataTable();
		dataTable.Load(csvReader);
		// Rows and columns both stop one short of the enum count. Column 0 is skipped, and column
		// j+1 holds the weight for difficulty value j.
		for (int i = 0; i < Enum.GetNames(typeof(Difficulty)).Length - 1; i++)
		{
			m_SpawnRatios.Add(new List<DifficultyPropability>());
			m_TotalProbabilityPerDifficulty.Add(0f);
			for (int j = 0; j < Enum.GetNames(typeof(Difficulty)).Length - 1; j++)
			{
				DifficultyPropability difficultyPropability = new DifficultyPropability((Difficulty)j, float.Parse(dataTable.Rows[i][j + 1].ToString(), System.Globalization.CultureInfo.InvariantCulture));
				m_SpawnRatios[i].Add(difficultyPropability);
				m_TotalProbabilityPerDifficulty[i] += difficultyPropability.Probability;
			}
		}
	}

	public Difficulty GetWhatDifficultyToSpawnFrom(Difficulty aCurrentDifficulty)
	{
		// This is a weighted roll over the row's running sum. Example: with weights 60, 30 and 10,
		// a roll of 75 passes 60 and stops at 90, so the second entry is chosen.
		float roll = UnityEngine.Random.Range(0f, m_TotalProbabilityPerDifficulty[(int)aCurrentDifficulty]);
		float cumulative = 0f;
		for (int i = 0; i < m_SpawnRatios[(int)aCurrentDifficulty].Count; i++)
		{
			cumulative += m_SpawnRatios[(int)aCurrentDifficulty][i].Probability;
			if (roll <= cumulative)
			{
				return m_SpawnRatios[(int)aCurrentDifficulty][i].Difficulty;
			}
		}
		// Reached only if the roll exceeds every running sum.
		return Difficulty.Easy;
	}
}
