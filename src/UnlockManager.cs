using UnityEngine;

/// <summary>
/// Values by key in PlayerPrefs; a bool is stored as 1 or 0, a missing string reads as null.
/// </summary>
public class UnlockManager
{
    public bool GetBoolean(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public int GetInt32(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public string GetString(string key)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
    }

    public void Set(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public void Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
