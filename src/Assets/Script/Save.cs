using UnityEngine;

// The game's saves over PlayerPrefs; a string array is kept as one JSON text.
public static class Save
{
	public static void SaveString(string a_key, string a_value)
	{
		PlayerPrefs.SetString(a_key, a_value);
		PlayerPrefs.Save();
	}

	public static void SaveStringArray(string a_key, string[] a_values)
	{
		SaveString(a_key, System.Text.Json.JsonSerializer.Serialize(a_values));
	}

	public static void SaveBool(string a_key, bool a_value)
	{
		PlayerPrefs.SetInt(a_key, a_value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SaveFloat(string a_key, float a_value)
	{
		PlayerPrefs.SetFloat(a_key, a_value);
		PlayerPrefs.Save();
	}

	public static void Delete(string a_key)
	{
		PlayerPrefs.DeleteKey(a_key);
		PlayerPrefs.Save();
	}
}
