/*
 * Holds the player's saved values behind a lazily created singleton, each as a SavedIntEntry or
 * SavedStringEntry under a fixed key. These cover money, high score, selected avatar, combo flag,
 * per-type upgrade levels and per-character unlock and criteria flags. LoadValues must run before
 * anything else, since it creates every entry and fills the lists that other methods index by
 * casting an enum to int. AvailableUpgrades reads upgrade levels through GetActiveIndex, and
 * UpgradeStat raises one. UnlockAllCharacters can record a text snapshot of character state that
 * RestoreCharactersToBeforeKeyBought reads back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SavedStuff
{
	private SavedIntEntry m_AvailableRupex;
	private SavedIntEntry m_HighScore;
	private SavedIntEntry m_StartWith10Combo;
	private SavedIntEntry m_SelectedAvatar;

	private SavedStringEntry m_AvatarsStatusWhenBuyingGoldenKey;

	/// <summary>
	/// One entry per UpgradeTypes name, created in LoadValues under the key "Upgrade" plus the
	/// index.
	/// </summary>
	private List<SavedIntEntry> m_Upgrades = new List<SavedIntEntry>(Enum.GetNames(typeof(UpgradeTypes)).Length);
	private List<SavedIntEntry> m_UnlockedCharacters = new List<SavedIntEntry>(Enum.GetNames(typeof(PlayerAvataretards)).Length);
	private List<SavedIntEntry> m_CharactersWithMetCriterias = new List<SavedIntEntry>(Enum.GetNames(typeof(PlayerAvataretards)).Length);

	private bool m_FinishedTutorial = false;

	private string m_TutorialString = "FinishedTutorial";

	/// <summary>
	/// Counts unlocked characters from index 1 upward; LoadValues, UpdateAfterLoad and the restore
	/// recount it, and the unlock methods raise it.
	/// </summary>
	private int m_NumUnbailed = 0;

	private SavedStuff() { }
	private static SavedStuff m_Instance = null;
	public static SavedStuff Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new SavedStuff();
			}
			return m_Instance;
		}
	}

	public void LoadValues()
	{
		for(int i = 0; i < Enum.GetNames(typeof(UpgradeTypes)).Length; i++)
		{
			m_Upgrades.Add(new SavedIntEntry("Upgrade" + i.ToString(), false));
		}

		for(int i = 0; i < Enum.GetNames(typeof(PlayerAvataretards)).Length; i++)
		{
			m_UnlockedCharacters.Add(new SavedIntEntry("CharUnlocked" + i.ToString(), false));
			m_CharactersWithMetCriterias.Add(new SavedIntEntry("CharCriteriaMet" + i.ToString(), false));
		}

		// Character 0 is marked unlocked and criteria-met on every load.
		m_UnlockedCharacters[0].Set(1);
		m_CharactersWithMetCriterias[0].Set(1);

		m_AvailableRupex = new SavedIntEntry("Money", false);
		m_HighScore = new SavedIntEntry("Score", false);
		m_SelectedAvatar = new SavedIntEntry("ActiveAvat", false);
		m_StartWith10Combo = new SavedIntEntry("10Combo", false);
		m_AvatarsStatusWhenBuyingGoldenKey = new SavedStringEntry("AvatarsBeforeGoldenKey");
		// "X" means no snapshot from before an unlock-all is held; a saved snapshot is kept.
		if(m_AvatarsStatusWhenBuyingGoldenKey.Get() == string.Empty) m_AvatarsStatusWhenBuyingGoldenKey.Set("X");
		// The tutorial flag is read from EncryptedPlayerPrefs, not from an entry; any stored value
		// other than 1 reads as not finished.
		m_FinishedTutorial = EncryptedPlayerPrefs.GetInt(m_TutorialString, 0) == 1;

		for(int i = 1; i < Enum.GetNames(typeof(PlayerAvataretards)).Length; i++)
		{
			if(m_UnlockedCharacters[i].GetAsBool()) m_NumUnbailed++;
		}
	}

	public int GetActiveAvatarIndex()
	{
		return m_SelectedAvatar.Get();
	}

	public void SetActiveAvatarIndex(int aIndex)
	{
		m_SelectedAvatar.Set(aIndex);
	}

	public bool SendScoreForRunAndSaveIfHighest(int aScore)
	{
		// The comparison is strictly greater, so a score equal to the record returns false and
		// saves nothing.
		if(aScore > m_HighScore.Get())
		{
			m_HighScore.Set(aScore);
			return true;
		}

		return false;
	}

	public void Save()
	{
		PlayerPrefs.Save();
	}

	public int GetHighScore()
	{
		return m_HighScore.Get();
	}

	public void AddMoneyToBank(int anAmount)
	{
		m_AvailableRupex.Add(anAmount);
		if(m_AvailableRupex.Get() < 0)
		{
			//Overflow protection.
			m_AvailableRupex.Set(int.MaxValue);
		}
	}

	public void WithdrawMoney(int anAmount)
	{
		m_AvailableRupex.Decrement(anAmount);
		// If the balance is negative after Decrement, it is set to 0.
		if(m_AvailableRupex.Get() < 0)
		{
			m_AvailableRupex.Set(0);
		}
	}

	public float HighScore
	{
		get
		{
			return m_HighScore.Get();
		}
	}

	/// <summary>
	/// The snapshot is built only while the stored value is "X". It starts with the selected avatar
	/// and "$", then adds one group per character from index 1: its unlocked value, criteria value
	/// and unlock goal's current value, followed by "$". For example, avatar 2 and one character
	/// with 0, 1 and goal 3 give "2$013$". Each goal is then pushed to MaxGoalValue + 1, and the
	/// character is marked criteria-met and unlocked.
	/// </summary>
	public void UnlockAllCharacters()
	{
		string oldvalues = string.Empty;
		if(m_AvatarsStatusWhenBuyingGoldenKey.Get() == "X")
		{
			int currentAvatar = m_SelectedAvatar.Get();
			oldvalues = currentAvatar.ToString() + "$";
		}
		for(int i = 1; i < Enum.GetNames(typeof(PlayerAvataretards)).Length; i++)
		{
			m_NumUnbailed++;
			string template = "Unlock" + i.ToString();
			ObjectiveTemplate unlock = AchievementTemplateLoader.GetTemplate(template);
			if(m_AvatarsStatusWhenBuyingGoldenKey.Get() == "X")
			{
				oldvalues += m_UnlockedCharacters[i].Get().ToString() +
					m_CharactersWithMetCriterias[i].Get().ToString() +
					(unlock.Goal.CurrentValue.ToString()) + "$";
			}
			unlock.Goal.SetCurrentValue(unlock.Goal.MaxGoalValue + 1);
			MakeCharacterUnlockable((PlayerAvataretards)i);
			UnlockCharacter((PlayerAvataretards)i);
		}
		// If nothing was built above, the snapshot already held stays.
		if(oldvalues != string.Empty) m_AvatarsStatusWhenBuyingGoldenKey.Set(oldvalues);
		AchievementHandler.Instance.CheckForCompletedAchievement();
	}


	/// <summary>
	/// Splits the snapshot on '$'. Part 0 is the avatar, which is applied to the player at once. In
	/// each later part, its first character is the unlocked value, the second the criteria value
	/// and the rest the goal value, so "013" restores 0, 1 and 3. Setting "X" at the end lets a
	/// later UnlockAllCharacters take a new snapshot.
	/// </summary>
	public void RestoreCharactersToBeforeKeyBought()
	{
		if(m_AvatarsStatusWhenBuyingGoldenKey.Get() == "X") return;

		string[] restoreInfo = m_AvatarsStatusWhenBuyingGoldenKey.Get().Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
		m_SelectedAvatar.Set(int.Parse(restoreInfo[0].ToString()));
		Game.Instance.Player.SetActiveAvatar(m_SelectedAvatar.Get());

		// The count is rebuilt from the restored unlocked flags.
		m_NumUnbailed = 0;
		for(int i = 1; i < restoreInfo.Length; i++)
		{
			m_UnlockedCharacters[i].Set(int.Parse(restoreInfo[i][0].ToString()));
			if(m_UnlockedCharacters[i].GetAsBool()) m_NumUnbailed++;
			m_CharactersWithMetCriterias[i].Set(int.Parse(restoreInfo[i][1].ToString()));

			string template = "Unlock" + i.ToString();
			ObjectiveTemplate unlock = AchievementTemplateLoader.GetTemplate(template);

			string unlockValue = restoreInfo[i].Substring(2, restoreInfo[i].Length-2);

			int achValue = int.Parse(unlockValue);
			unlock.Goal.SetCurrentValue(achValue);
		}
		m_AvatarsStatusWhenBuyingGoldenKey.Set("X");
	}

	/// <summary>
	/// Reapplies the stored avatar to the player and recounts unlocked characters from index 1.
	/// </summary>
	public void UpdateAfterLoad()
	{
		Game.Instance.Player.SetActiveAvatar(m_SelectedAvatar.Get());
		m_NumUnbailed = 0;
		for(int i = 1; i < m_UnlockedCharacters.Count; i++)
		{
			if(m_UnlockedCharacters[i].GetAsBool()) m_NumUnbailed++;
		}
	}

	public void UnlockCharacterByBail(PlayerAvatar anAvatar)
	{
		// Too little money leaves everything unchanged; otherwise the count rises, the character
		// is marked unlocked and the price is withdrawn.
		if(m_AvailableRupex.Get() < anAvatar.PriceToUnlock)
		{
			return;
		}
		m_NumUnbailed++;
		m_UnlockedCharacters[(int)anAvatar.AvatarType].Set(1);
		WithdrawMoney(anAvatar.PriceToUnlock);
	}

	public void UnlockCharacter(PlayerAvataretards anAvatar)
	{
		m_UnlockedCharacters[(int)anAvatar].Set(1);
	}

	public void MakeCharacterUnlockable(PlayerAvataretards anAvatar)
	{
		m_CharactersWithMetCriterias[(int)anAvatar].Set(1);
	}

	public void Enable10XCombo()
	{
		m_StartWith10Combo.Set(1);
	}

	public void Disable10XCombo()
	{
		m_StartWith10Combo.Set(0);
	}

	public bool StartWith10Combo
	{
		get { return m_StartWith10Combo.GetAsBool(); }
	}

	public List<SavedIntEntry> GetUnlockedCharacters()
	{
		return m_UnlockedCharacters;
	}

	public List<SavedIntEntry> GetCriteriasMetList()
	{
		return m_CharactersWithMetCriterias;
	}

	public void FinishTutorial()
	{
		m_FinishedTutorial = true;
		EncryptedPlayerPrefs.SetInt(m_TutorialString, 1);
	}

	/// <summary>
	/// The level is raised before CheckForFullyUpgradedSkills so that check sees the new level, and
	/// money is withdrawn before the achievement pass.
	/// </summary>
	public void UpgradeStat(int cost, UpgradeTypes type)
	{
		m_Upgrades[(int)type].Add(1);
		Game.Instance.AvailableUpgrades.CheckForFullyUpgradedSkills();
		WithdrawMoney(cost);
		AchievementHandler.Instance.CheckForCompletedAchievement();
	}

	/// <summary>
	/// AvailableUpgrades uses this level as an index into the matching upgrade list.
	/// </summary>
	public int GetActiveIndex(UpgradeTypes type)
	{
		return m_Upgrades[(int)type].Get();
	}

	public int AvailableMoney
	{
		get
		{
			return m_AvailableRupex.Get();
		}
	}

	public bool FinishedTutorial
	{
		get { return m_FinishedTutorial; }
	}

	public bool UnbailedAll
	{
		get { return m_NumUnbailed >= 4; }
	}
}
