// Stand-in for Easy Save 2 (ES2): values by "file?tag=name", kept as JSON in files in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	public static bool Exists(string identifier)
	{
		string tag;
		string file = FilePath(identifier, out tag);
		if (!File.Exists(file))
			return false;
		return tag == null || Read(file).ContainsKey(tag);
	}

	public static void Save<T>(T value, string identifier)
	{
		string tag;
		string file = FilePath(identifier, out tag);
		Dictionary<string, JsonElement> tags = File.Exists(file) ? Read(file) : new Dictionary<string, JsonElement>();
		tags[tag ?? ""] = JsonSerializer.SerializeToElement(value);
		File.WriteAllText(file, JsonSerializer.Serialize(tags));
	}

	public static T Load<T>(string identifier)
	{
		string tag;
		string file = FilePath(identifier, out tag);
		Dictionary<string, JsonElement> tags = Read(file);
		if (!tags.ContainsKey(tag ?? ""))
			throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
		return tags[tag ?? ""].Deserialize<T>();
	}

	static string FilePath(string identifier, out string tag)
	{
		tag = null;
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			foreach (string pair in identifier.Substring(q + 1).Split('&'))
			{
				if (pair.StartsWith("tag="))
					tag = pair.Substring(4);
			}
			identifier = identifier.Substring(0, q);
		}
		return Path.Combine(Application.persistentDataPath, identifier);
	}

	static Dictionary<string, JsonElement> Read(string file)
	{
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
	}
}
