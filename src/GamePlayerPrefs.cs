using UnityEngine;

/// <summary>
/// Stored game settings and counters; a key never set reads 0.
/// </summary>
public static class GamePlayerPrefs
{
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}
