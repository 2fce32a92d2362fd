using System;
using System.Collections.Generic;
using UnityEngine;
using Services;

/// <summary>
/// Holds every saved entry. SaveToPlayerPrefs writes them all (Set only changes memory), and the
/// cloud save and load carry them as one "key\tvalue" line each.
/// </summary>
public static class CloudDataHandler
{
	private const int m_CloudSlot = 0;
	private static List<SavedEntry> m_Entries = new List<SavedEntry>();
	private static Action<int, string> m_LoadSucceeded;
	private static Action<string> m_LoadFailed;

	/// <summary>
	/// The cloud service needs no start-up here; sign-in waits for TryLogin.
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// With shouldCheckForOldEntries an entry of the same key is replaced, so an older copy with a
	/// stale value is not saved over the newer one.
	/// </summary>
	public static void AddEntry(SavedEntry anEntry, bool shouldCheckForOldEntries)
	{
		if(shouldCheckForOldEntries)
		{
			m_Entries.RemoveAll(e => e.GetPrefKey() == anEntry.GetPrefKey());
		}
		m_Entries.Add(anEntry);
	}

	public static void SaveToPlayerPrefs()
	{
		for(int i = 0; i < m_Entries.Count; i++)
		{
			m_Entries[i].Save();
		}
	}

	public static void AddLoadSucceededCallback(Action<int, string> aCallback)
	{
		m_LoadSucceeded += aCallback;
	}

	public static void AddLoadFailedCallback(Action<string> aCallback)
	{
		m_LoadFailed += aCallback;
	}

	public static bool IsLoggedIn()
	{
		return CloudSave.SignedIn;
	}

	public static void TryLogin(string aUser)
	{
		CloudSave.SignIn();
	}

	public static void SaveCloudData()
	{
		string data = string.Empty;
		for(int i = 0; i < m_Entries.Count; i++)
		{
			data += m_Entries[i].GetPrefKey() + "\t" + m_Entries[i].GetString() + "\n";
		}
		CloudSave.Write(m_CloudSlot, data);
	}

	/// <summary>
	/// Writes the cloud values to the prefs, re-reads the entries and refreshes what was built from
	/// them, then tells the callbacks.
	/// </summary>
	public static void LoadCloudData()
	{
		string data = CloudSave.Read(m_CloudSlot);
		if(data == null)
		{
			if(m_LoadFailed != null) m_LoadFailed("No cloud save found");
			return;
		}
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach(string line in data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int tab = line.IndexOf('\t');
			values[line.Substring(0, tab)] = line.Substring(tab + 1);
		}
		for(int i = 0; i < m_Entries.Count; i++)
		{
			string value;
			if(!values.TryGetValue(m_Entries[i].GetPrefKey(), out value)) continue;
			if(m_Entries[i] is SavedIntEntry) EncryptedPlayerPrefs.SetInt(m_Entries[i].GetPrefKey(), int.Parse(value));
			else EncryptedPlayerPrefs.SetString(m_Entries[i].GetPrefKey(), value);
			m_Entries[i].UpdateValueFromPrefs();
		}
		SavedStuff.Instance.UpdateAfterLoad();
		AchievementHandler.Instance.LoadCurrentAchievement();
		ObjectiveHandler.Instance.LoadCurrentObjectives();
		Game.Instance.PlayerStats.Update();
		if(m_LoadSucceeded != null) m_LoadSucceeded(m_CloudSlot, data);
	}
}
