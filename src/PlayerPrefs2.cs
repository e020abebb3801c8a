using UnityEngine;

/// <summary>
/// The game's saves, over PlayerPrefs. A missing key reads 0, "" or false, and bools are kept as 0 or 1.
/// </summary>
public static class PlayerPrefs2
{
	public static bool hasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int getInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void setInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string getString(string key)
	{
		return PlayerPrefs.GetString(key, "");
	}

	public static void setString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool getBool(string key)
	{
		return getInt(key) == 1;
	}

	public static void setBool(string key, bool value)
	{
		setInt(key, value ? 1 : 0);
	}

	public static void save()
	{
		PlayerPrefs.Save();
	}
}
