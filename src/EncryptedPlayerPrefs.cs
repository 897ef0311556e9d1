using UnityEngine;

/// <summary>
/// The game's saved values, kept through PlayerPrefs.
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
