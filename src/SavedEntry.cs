/*
 * Base for values stored under a key; the virtual read, save and string methods do nothing until a
 * subclass overrides them.
 */
using UnityEngine;

public abstract class SavedEntry
{
	protected string m_Key;
    public SavedEntry(string aKey)
    {
        m_Key = aKey;
    }
    public string GetPrefKey()
    {
        return m_Key;
    }
	
	public virtual string GetString()
	{
		return string.Empty;
	}
    public virtual void UpdateValueFromPrefs()
    {
    }
    public virtual void Save()
    {
    }
}
