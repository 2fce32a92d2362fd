/*
 * Integer kept in memory and persisted through EncryptedPlayerPrefs under its key. It is loaded
 * and registered with CloudDataHandler on construction, and Set, Add and Decrement change only
 * memory until Save.
 */
using UnityEngine;

public class SavedIntEntry : SavedEntry
{
    private int m_Value;

    public SavedIntEntry(string aKey, bool shouldCheckForOldEntries = false)
        : base(aKey)
    {
        m_Value = EncryptedPlayerPrefs.GetInt(m_Key);
        CloudDataHandler.AddEntry(this, shouldCheckForOldEntries);
    }

    public int Set(int aValue)
    {
        m_Value = aValue;
        return m_Value;
    }

    public int Get()
    {
        return m_Value;
    }

    public int Add(int anAddition)
    {
        m_Value += anAddition;
        return m_Value;
    }

    public void Decrement(int aDecrement)
    {
        m_Value -= aDecrement;
        Set(m_Value);
    }
	public bool GetAsBool()
	{
		// Only exactly 1 counts as true; 2 or -1 give false.
		return m_Value == 1;
	}

	public override string GetString()
	{
		return m_Value.ToString();
	}   	
	
	public override void UpdateValueFromPrefs()
    {
        m_Value = EncryptedPlayerPrefs.GetInt(m_Key);
    }

    public override void Save()
    {
        EncryptedPlayerPrefs.SetInt(m_Key, m_Value);
    }
}
