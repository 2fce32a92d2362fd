/*
 * String counterpart of the integer entry: loaded from EncryptedPlayerPrefs and registered with
 * CloudDataHandler when built, changed in memory by Set and written back only by Save.
 */
using UnityEngine;

public class SavedStringEntry : SavedEntry
{
    private string m_Value;

	public SavedStringEntry(string aKey)
        : base(aKey)
    {
        m_Value = EncryptedPlayerPrefs.GetString(m_Key);
        CloudDataHandler.AddEntry(this, false);
    }

    public void Set(string aValue)
    {
        m_Value = aValue;
    }

    public string Get()
    {
        return m_Value;
    }
	public override string GetString()
	{
		return m_Value;
	}
	
    public override void UpdateValueFromPrefs()
    {
        m_Value = EncryptedPlayerPrefs.GetString(m_Key);
    }

    public override void Save()
    {
        EncryptedPlayerPrefs.SetString(m_Key, m_Value);
    }
}
