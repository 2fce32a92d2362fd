/*
 * Builds per-type upgrade lists from CSV text assets. It uses the levels stored in SavedStuff to
 * find which entry comes next and which skills are maxed. LoadAvailableUpgrades reads six
 * resources through LoadUpgrades, which appends one upgrade per data row to the matching list. The
 * lists must be filled before GetNextUpgrade or CheckForFullyUpgradedSkills is used, because both
 * compare the level from SavedStuff.GetActiveIndex against the list's Count. That level is used as
 * an index, and the next purchase is the entry after it.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using LumenWorks.Framework.IO.Csv;
using UnityEngine;

public class AvailableUpgrades
{
	/// <summary>
	/// Capacity 12 is only a starting size; each list grows to as many data rows as its CSV holds.
	/// </summary>
	public List<DashUpgrade> DashUpgrades = new List<DashUpgrade>(12);
	public List<PowerSmashUpgrade> PowerSmashUpgrades = new List<PowerSmashUpgrade>(12);
	public List<KiteUpgrade> KiteUpgrades = new List<KiteUpgrade>(12);
	public List<BonusUpgrade> BonusTimeUpgrades = new List<BonusUpgrade>(12);
	public List<EnergyDrinkUpgrade> EnergyDrinkUpgrades = new List<EnergyDrinkUpgrade>(12);
	public List<MagnetUpgrade> MagnetUpgrades = new List<MagnetUpgrade>(12);

	public AvailableUpgrades()
	{

	}

	/// <summary>
	/// Reads the TextAsset from a Resources folder under Data/Upgrades; if no such asset exists,
	/// the as-cast yields null and reading file.bytes throws.
	/// </summary>
	private void LoadUpgrades(string aCsvFilename, UpgradeTypes aType)
	{
		TextAsset file = Resources.Load("Data/Upgrades/" + aCsvFilename) as TextAsset;

		Stream csv = new MemoryStream(file.bytes);
		// The true argument makes CsvReader treat the first line as headers, so the table's rows
		// hold only data lines.
		CsvReader reader = new CsvReader(new StreamReader(csv), true);
		DataTable table = new DataTable();
		table.Load(reader);
		
		// aType is the same for every row; the switch only picks which columns are parsed and
		// which list gets the row. A malformed cell makes a Parse call throw, and rows added
		// before it stay in the list.
		for(int i = 0; i < table.Rows.Count; i++)
		{
			switch(aType)
			{
				case UpgradeTypes.SMASH:
					// Floats are parsed with InvariantCulture so '.' is the decimal separator
					// whatever the device locale.
					PowerSmashUpgrades.Add(new PowerSmashUpgrade(int.Parse(table.Rows[i][0].ToString()),
						float.Parse(table.Rows[i][1].ToString(), CultureInfo.InvariantCulture))
						);
					break;
				case UpgradeTypes.DASH:
					// Column order differs per type: here column 3 holds the bool and column 2 is
					// scaled by 0.01, so a cell of 25 becomes 0.25.
					DashUpgrades.Add(new DashUpgrade(int.Parse(table.Rows[i][0].ToString()),
						bool.Parse(table.Rows[i][3].ToString()),
						float.Parse(table.Rows[i][1].ToString(), CultureInfo.InvariantCulture),
						float.Parse(table.Rows[i][2].ToString(), CultureInfo.InvariantCulture)*0.01f));
					break;
				case UpgradeTypes.KITE:
					// For kite rows the bool is in column 1 and column 2 is the value scaled by
					// 0.01.
					KiteUpgrades.Add(new KiteUpgrade(int.Parse(table.Rows[i][0].ToString()),
						bool.Parse(table.Rows[i][1].ToString()),
						float.Parse(table.Rows[i][2].ToString(), CultureInfo.InvariantCulture)*0.01f));
					break;
				case UpgradeTypes.MAGNET:
					MagnetUpgrades.Add(new MagnetUpgrade(int.Parse(table.Rows[i][0].ToString()),
						float.Parse(table.Rows[i][1].ToString(), CultureInfo.InvariantCulture), float.Parse(table.Rows[i][2].ToString(), CultureInfo.InvariantCulture)));
					break;
				case UpgradeTypes.ENERGYDRINK:
					// Column 1 is scaled by 0.01, so 10 in the CSV becomes 0.1.
					EnergyDrinkUpgrades.Add(new EnergyDrinkUpgrade(int.Parse(table.Rows[i][0].ToString()),
						float.Parse(table.Rows[i][1].ToString(), CultureInfo.InvariantCulture)*0.01f));
					break;
				case UpgradeTypes.BONUSMODE:
					BonusTimeUpgrades.Add(new BonusUpgrade(int.Parse(table.Rows[i][0].ToString()),float.Parse(table.Rows[i][1].ToString(), CultureInfo.InvariantCulture)));
					break;
			}
		}
		csv.Close();
	}


	/// <summary>
	/// Each call appends to the lists, so a second call would add every row again.
	/// </summary>
	public void LoadAvailableUpgrades()
	{
		LoadUpgrades("DashUpgrades", UpgradeTypes.DASH);
		LoadUpgrades("SmashUpgrades", UpgradeTypes.SMASH);
		LoadUpgrades("KiteUpgrades", UpgradeTypes.KITE);
		LoadUpgrades("BonusModeUpgrades",UpgradeTypes.BONUSMODE);
		LoadUpgrades("MagnetUpgrades",UpgradeTypes.MAGNET);
		LoadUpgrades("EnergyDrinkUpgrades",UpgradeTypes.ENERGYDRINK);
	}

	/// <summary>
	/// Returns the entry one past the stored level, or null once that level is at or beyond the
	/// last index. With three entries, level 0 returns entry 1, and level 2 fails 2 &lt; 2 and
	/// returns null. A type with no case also gives null.
	/// </summary>
	public Upgrade GetNextUpgrade(UpgradeTypes aType)
	{
		switch(aType)
		{
		case UpgradeTypes.DASH:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.DASH) < DashUpgrades.Count - 1)
			{
				return DashUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.DASH) + 1];
			}
			break;
		case UpgradeTypes.SMASH:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.SMASH) < PowerSmashUpgrades.Count - 1)
			{
				return PowerSmashUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.SMASH) + 1];
			}
			break;
		case UpgradeTypes.KITE:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.KITE) < KiteUpgrades.Count - 1)
			{
				return KiteUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.KITE) + 1];
			}
			break;
		case UpgradeTypes.MAGNET:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.MAGNET) < MagnetUpgrades.Count - 1)
			{
				return MagnetUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.MAGNET) + 1];
			}
			break;
		case UpgradeTypes.ENERGYDRINK:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.ENERGYDRINK) < EnergyDrinkUpgrades.Count - 1)
			{
				return EnergyDrinkUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.ENERGYDRINK) + 1];
			}
			break;
		case UpgradeTypes.BONUSMODE:
			if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.BONUSMODE) < BonusTimeUpgrades.Count - 1)
			{
				return BonusTimeUpgrades[SavedStuff.Instance.GetActiveIndex(UpgradeTypes.BONUSMODE) + 1];
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// For each type whose stored level has reached its list's last index, every current
	/// achievement is told the skill label; SMASH is reported as "Dive". An empty list gives Count
	/// - 1 = -1, so it counts as maxed. Nothing is remembered between calls, so already-maxed
	/// skills are reported again on each call.
	/// </summary>
	public void CheckForFullyUpgradedSkills()
	{
		int numFullySkills = 0;
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.DASH) >= DashUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("Dash");
			}
			numFullySkills++;
		}
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.SMASH) >= PowerSmashUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("Dive");
			}
			numFullySkills++;
		}
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.KITE) >= KiteUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("Kite");
			}
			numFullySkills++;
		}
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.MAGNET) >= MagnetUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("Magnet");
			}
			numFullySkills++;
		}
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.BONUSMODE) >= BonusTimeUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("Bonus");
			}
			numFullySkills++;
		}
		if(SavedStuff.Instance.GetActiveIndex(UpgradeTypes.ENERGYDRINK) >= EnergyDrinkUpgrades.Count - 1)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("EnergyDrink");
			}
			numFullySkills++;
		}
		// The six checks above each add one, so 6 means every skill passed and "All" is sent.
		if(numFullySkills >= 6)
		{
			for(int i = 0; i < AchievementHandler.Instance.CurrentAchievements.Count; i++)
			{
				AchievementHandler.Instance.CurrentAchievements[i].SkillFullyUpgraded("All");
			}
		}
	}
}
