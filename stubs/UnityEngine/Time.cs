// Stand-in for Unity's Time, Input, Application, Screen, SystemInfo, Debug and PlayerPrefs: frame clock, host keys, a save file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Moves only with Engine.Frame, by Engine.FrameTime per frame.
	public static class Time
	{
		static double s_time, s_unscaled, s_levelStart;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float unscaledTime { get { return (float)s_unscaled; } }
		/// <summary>
		/// This follows the frame clock like unscaledTime, unlike Unity, where it measures real
		/// elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelStart); } }

		internal static void Advance()
		{
			frameCount++;
			s_time += (double)Engine.FrameTime * timeScale;
			s_unscaled += Engine.FrameTime;
		}
		internal static void LevelLoaded() { s_levelStart = s_time; }
		internal static void Reset() { s_time = s_unscaled = s_levelStart = 0; frameCount = 0; timeScale = 1f; }
	}

	// Keys the host pressed (Engine.PressKey) are down during the next frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_next = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		/// <summary>
		/// A key counts as held only on the frame it was pressed, unlike Unity, where GetKey stays
		/// true for as long as the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static bool anyKey { get { return s_down.Count > 0; } }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Always false here, even on a frame when GetMouseButtonDown is true, unlike Unity, where
		/// it stays true while the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		/// <summary>
		/// Always zero, unlike Unity, where it follows the pointer.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		internal static void BeginFrame() { s_down.Clear(); s_down.UnionWith(s_next); s_next.Clear(); }
		internal static void EndFrame() { s_down.Clear(); }
		internal static void Reset() { s_down.Clear(); s_next.Clear(); }
	}

	public static class Application
	{
		static string s_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		// set by the host; PlayerPrefs and the plug-ins' save files live here
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_persistentDataPath); return s_persistentDataPath; }
			set { s_persistentDataPath = value; }
		}
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string version = "1.0.0";
		public static string identifier = "com.example.game";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		// what the game asked for (recorded for the host and tests)
		public static string LastOpenedURL;
		public static bool QuitRequested;

		/// <summary>
		/// Only records and logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Only sets the flag and logs, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		internal static void Reset() { LastOpenedURL = null; QuitRequested = false; }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static float dpi = 320f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen = true;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "0000000000000000";
		public static string deviceModel = "Stand-in Device";
		public static string deviceName = "stand-in";
		public static string operatingSystem = "Android OS 7.0";
		public static int systemMemorySize = 2048;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	// Writes to standard error (standard output is the host's screen).
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Engine.Exceptions.Add(exception); Console.Error.WriteLine("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	// Kept in PlayerPrefs.txt in Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values;
		static string s_file;

		static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_values != null && file == s_file) return s_values;
				s_file = file;
				s_values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[0]), v = Unescape(p[2]);
						s_values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return s_values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in Values)
			{
				string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string v = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(e.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(e.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(s_file, sb.ToString(), new UTF8Encoding(false));
		}
	}
}
