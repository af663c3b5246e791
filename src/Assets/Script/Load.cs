using UnityEngine;

// Reads what Save wrote: a missing key reads as null (string, array), false or 0.
public static class Load
{
	public static string LoadString(string a_key)
	{
		if (!PlayerPrefs.HasKey(a_key))
			return null;
		return PlayerPrefs.GetString(a_key);
	}

	public static string[] LoadStringArray(string a_key)
	{
		string value = LoadString(a_key);
		if (value == null)
			return null;
		return System.Text.Json.JsonSerializer.Deserialize<string[]>(value);
	}

	public static bool LoadBool(string a_key)
	{
		return PlayerPrefs.GetInt(a_key, 0) == 1;
	}

	public static float LoadFloat(string a_key)
	{
		return PlayerPrefs.GetFloat(a_key, 0f);
	}
}
