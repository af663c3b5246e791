// Unity's part at run time: settings, the frame loop, and the player's typed commands with the screen they show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Run is the one instance method; setup, start, lookup and drawing are static and share the
/// engine's state.
/// </summary>
public class Player
{
	/// <summary>
	/// Run prints this list for any first word it does not know, so it must be changed together
	/// with Run's switch.
	/// </summary>
	public static readonly string[] Help = {
		"show                        the screen: active windows, their visible labels and sprites",
		"click <object> [method] [argument]   a tap: SendMessage(method, default OnClick) to the object's scripts",
		"set <object> <value>        an input, slider or toggle takes the value; a scroll panel scrolls to that offset",
		"key escape                  the back key",
		"wait <seconds>              time passes",
		"pause / resume              the app goes to the background and comes back",
		"quit                        the app closes",
	};

	// Settings: the save folder, the address map, the sign-in player id.
	public static void Setup(string a_save, string a_player, IEnumerable<string> a_map)
	{
		// The folder is made before it becomes the persistent data path; CreateDirectory does
		// nothing if it already exists.
		Directory.CreateDirectory(a_save);
		Application.persistentDataPath = a_save;
		PlayGameServices.LocalPlayerId = a_player;
		string folder = Path.Combine(AppContext.BaseDirectory, "resource-server");
		// The bundle is brought up to date before Map points the resource hosts at this folder.
		Bundle(folder);
		string server = "file://" + folder;
		// Both resource hosts map to the local folder as a file URL; entries from a_map are
		// applied afterwards and replace these by key.
		Servers.Map = new Dictionary<string, string> {
			{ "http://resource.gameserver.example:14001", server },
			{ "http://203.0.113.10:14001", server },
		};
		// Each Setup starts Handlers as a new empty dictionary before the two Register calls.
		Servers.Handlers = new Dictionary<string, Func<string, WWWForm, string>>();
		ApiServer.Register("http://api.gameserver.example:15000");
		ApiServer.Register("http://203.0.113.10:15000");
		foreach (string pair in a_map)
		{
			// Each entry is split at its first '=': "a=b=c" maps "a" to "b=c". An entry with no
			// '=' or one that starts with '=' (eq of -1 or 0) is skipped.
			int eq = pair.IndexOf('=');
			if (eq > 0) Servers.Map[pair.Substring(0, eq)] = pair.Substring(eq + 1);
		}
		// Hands Scenes.Build to the engine as its scene builder.
		Engine.SceneBuilder = Scenes.Build;
	}

	// The resource server publishes the database bundle: a zip of the game's tables.
	static void Bundle(string a_server)
	{
		string bundle = Path.Combine(a_server, "AssetBundles_ENG", "Android", "live", "database.unity3d");
		string tables = Path.Combine(AppContext.BaseDirectory, "Resources", "Database");
		// The rebuild is skipped when the bundle exists and every table file is older than it;
		// with an empty tables folder, All is true, so an existing bundle is kept.
		if (File.Exists(bundle) && Directory.GetFiles(tables).All(f => File.GetLastWriteTimeUtc(f) < File.GetLastWriteTimeUtc(bundle)))
			return;
		// CreateFromDirectory throws if the target file exists, so the old bundle is deleted
		// first; File.Delete does not throw when the file is absent.
		File.Delete(bundle);
		System.IO.Compression.ZipFile.CreateFromDirectory(tables, bundle);
	}

	// A fresh game from the first scene: nothing left from an earlier run in this process.
	public static void Start()
	{
		// Engine, prefab cache and statics are reset before the first scene is built, and one
		// frame then runs it.
		Engine.Reset();
		Builder.ForgetPrefabs();
		ResetStatics(typeof(Memory).Assembly);
		Scenes.Build(Scenes.First);
		Engine.Frame();
	}

	// Game state that Unity would have dropped with the process: the Memory singleton, the window registry, the tables.
	static void ResetStatics(Assembly a_game)
	{
		// The true argument allows a non-public constructor. The fresh values are copied into the
		// existing Memory.Instance, so anything that holds that reference sees the reset.
		Memory fresh = (Memory)Activator.CreateInstance(typeof(Memory), true);
		foreach (FieldInfo f in typeof(Memory).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			f.SetValue(Memory.Instance, f.GetValue(fresh));
		foreach (Type t in a_game.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants cannot be set, and a generic type definition's statics cannot be read.
				if (f.IsLiteral || t.IsGenericTypeDefinition) continue;
				object v = f.GetValue(null);
				// Collections are cleared in place, except arrays. Non-readonly Unity objects
				// become null. Non-readonly primitives, strings and DateTime values return to
				// their defaults, except AREA_ID_EXPLORATION. Fields of any other type keep their
				// values.
				if (v is System.Collections.IDictionary d) d.Clear();
				else if (v is System.Collections.IList l && !(v is Array)) l.Clear();
				else if (v is UnityEngine.Object && !f.IsInitOnly) f.SetValue(null, null);
				else if ((f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType == typeof(DateTime)) && !f.IsInitOnly && f.Name != "AREA_ID_EXPLORATION")
					f.SetValue(null, f.FieldType == typeof(string) ? null : Activator.CreateInstance(f.FieldType)); // all start at their defaults but this unread constant
			}
	}

	public string Run(string a_line)
	{
		// There are at most four words, so the last one keeps the rest of the line: "click btn
		// OnPick big cat" gives w[3] "big cat".
		string[] w = a_line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "show": return Show();
			case "wait":
				// With no number given, one second passes.
				Engine.Run(w.Length > 1 ? float.Parse(w[1]) : 1f);
				return "";
			case "pause":
			case "resume":
				// After each action one frame runs, so the game reacts before Run returns.
				Engine.Pause(w[0] == "pause");
				Engine.Frame();
				return "";
			case "quit":
				Application.Quit();
				Engine.Frame();
				return "";
			case "key":
				// Any key word other than "escape" presses KeyCode.None.
				Engine.PressKey(w.Length > 1 && w[1] == "escape" ? KeyCode.Escape : KeyCode.None);
				Engine.Frame();
				return "";
			case "click":
			{
				GameObject go = w.Length > 1 ? Find(w[1]) : null;
				if (go == null) return "no " + (w.Length > 1 ? w[1] : "object") + " on the screen\n";
				// Mouse0 is pressed before the message is sent, as a tap.
				Engine.PressKey(KeyCode.Mouse0);
				string method = w.Length > 2 ? w[2] : "OnClick";
				// A fourth word goes to the method as an int when it parses as one, and otherwise
				// as the text.
				if (w.Length > 3) go.SendMessage(method, Argument(w[3]), SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				Engine.Frame();
				return "";
			}
			case "set":
			{
				// The line is split again into three words, so the value keeps its spaces: "set
				// m_input_name Big Cat" gives "Big Cat".
				string[] s = a_line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (s.Length < 3) return "set <object> <value>\n";
				GameObject go = Find(s[1]);
				if (go == null) return "no " + s[1] + " on the screen\n";
				// The first kind found wins, in this order: input, slider, toggle, panel. A toggle
				// is on only for "on", "true" or "1". A panel's x offset is clamped by Within and
				// its y is kept.
				if (go.GetComponents<Component>().OfType<UIInput>().FirstOrDefault() is UIInput input) input.value = s[2];
				else if (go.GetComponents<Component>().OfType<UISlider>().FirstOrDefault() is UISlider slider) slider.value = float.Parse(s[2]);
				else if (go.GetComponents<Component>().OfType<UIToggle>().FirstOrDefault() is UIToggle toggle) toggle.value = s[2] == "on" || s[2] == "true" || s[2] == "1";
				else if (go.GetComponents<Component>().OfType<UIPanel>().FirstOrDefault() is UIPanel panel) panel.clipOffset = new Vector2(Within(panel.transform, float.Parse(s[2])), panel.clipOffset.y);
				else return s[1] + " takes no value\n";
				Engine.Frame();
				return "";
			}
			// Empty lines never reach this branch, because they returned earlier.
			default: return "commands:\n  " + string.Join("\n  ", Help) + "\n";
		}
	}

	// A scroll panel's offset stays within its content, from its first widget to its last.
	static float Within(Transform a_panel, float a_x)
	{
		// Takes the x of every descendant in the panel's local space. With children at 0, 84 and
		// 168, a value of 500 gives 168 and -10 gives 0. With no children, the value is kept.
		float[] xs = a_panel.GetComponentsInChildren<Transform>().Where(t => t != a_panel).Select(t => a_panel.InverseTransformPoint(t.position).x).ToArray();
		return xs.Length == 0 ? a_x : Mathf.Clamp(a_x, xs.Min(), xs.Max());
	}

	/// <summary>
	/// The text becomes an int when it parses as one, so "3" is sent as 3 and "abc" as a string.
	/// </summary>
	static object Argument(string a_text)
	{
		int i;
		return int.TryParse(a_text, out i) ? (object)i : a_text;
	}

	// An object on the screen by path or by name, the newest window first.
	public static GameObject Find(string a_name)
	{
		// A path with '/' goes to GameObject.Find. A bare name searches the roots from last to
		// first, so the newest root wins.
		if (a_name.Contains("/")) return GameObject.Find(a_name);
		foreach (GameObject root in Enumerable.Reverse(Engine.SceneObjects))
		{
			GameObject go = Find(root, a_name);
			if (go != null) return go;
		}
		return null;
	}

	/// <summary>
	/// Depth-first, in child order, with the first match returned. An inactive object hides its
	/// whole subtree.
	/// </summary>
	static GameObject Find(GameObject a_obj, string a_name)
	{
		if (a_obj == null || !a_obj.activeSelf) return null;
		if (a_obj.name == a_name) return a_obj;
		for (int i = 0; i < a_obj.transform.childCount; i++)
		{
			GameObject go = Find(a_obj.transform.GetChild(i).gameObject, a_name);
			if (go != null) return go;
		}
		return null;
	}

	// The screen: each active root object with its visible labels and sprite names.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in Engine.SceneObjects)
		{
			// Null, inactive and zero-scaled roots are skipped. A root's header is printed only
			// when it has at least one line.
			if (root == null || !root.activeSelf || root.transform.localScale.x == 0 || root.transform.localScale.y == 0) continue;
			StringBuilder lines = new StringBuilder();
			Draw(root, "", lines);
			if (lines.Length > 0) sb.Append("[" + root.name + "]\n").Append(lines);
		}
		return sb.ToString();
	}

	static void Draw(GameObject a_obj, string a_path, StringBuilder a_sb)
	{
		// For each component only the first matching branch prints. A disabled or empty label
		// prints nothing. An animator shows its clip only while it is playing.
		foreach (Component c in a_obj.GetComponents<Component>())
		{
			if (c is UILabel label && label.enabled && !string.IsNullOrEmpty(label.text))
				a_sb.Append("  " + a_path + a_obj.name + ": " + label.text.Replace("\r", "").Replace("\n", " / ") + "\n");
			else if (c is UIInput input)
				a_sb.Append("  " + a_path + a_obj.name + " [input: " + input.value + "]\n");
			else if (c is UISlider slider)
				a_sb.Append("  " + a_path + a_obj.name + " [slider: " + slider.value + "]\n");
			else if (c is UIToggle toggle)
				a_sb.Append("  " + a_path + a_obj.name + " [toggle: " + (toggle.value ? "on" : "off") + "]\n");
			else if (c is UIButton button && button.enabled)
				a_sb.Append("  " + a_path + a_obj.name + " [button]\n");
			else if (c is tk2dTextMesh mesh && !string.IsNullOrEmpty(mesh.text))
				a_sb.Append("  " + a_path + a_obj.name + ": " + mesh.text.Replace("\r", "").Replace("\n", " / ") + "\n");
			else if (c is tk2dSpriteAnimator anim && anim.Playing)
				a_sb.Append("  " + a_path + a_obj.name + " <" + anim.CurrentClip.name + ">\n");
			else if (c is tk2dBaseSprite tk && !string.IsNullOrEmpty(tk.CurrentSprite.name))
				a_sb.Append("  " + a_path + a_obj.name + " <" + tk.CurrentSprite.name + ">\n");
			else if (c is UISprite sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
				a_sb.Append("  " + a_path + a_obj.name + " <" + sprite.spriteName + ">\n");
		}
		// A child is drawn only when it is active and its x and y scales are non-zero. The path
		// grows as "root/child/".
		for (int i = 0; i < a_obj.transform.childCount; i++)
		{
			GameObject child = a_obj.transform.GetChild(i).gameObject;
			if (child.activeSelf && child.transform.localScale.x != 0 && child.transform.localScale.y != 0) Draw(child, a_path + a_obj.name + "/", a_sb);
		}
	}
}
