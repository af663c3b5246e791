// Stand-in for Unity's enums, attributes, yield instructions, SceneManagement, and the namespaces UI and Advertisements.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSecondsRealtime(float time) { m_seconds = time; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitUntil : YieldInstruction
	{
		internal Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
	}
	public sealed class WaitWhile : YieldInstruction
	{
		internal Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal System.Collections.IEnumerator m_routine;
		internal string m_name;
		internal readonly Stack<System.Collections.IEnumerator> m_stack = new Stack<System.Collections.IEnumerator>();
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
		internal bool m_done;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Stays at 0.9 until the load is done and then becomes 1, unlike Unity, where the value
		/// rises from 0 as the load goes on.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0.9f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		public string name { get { return m_name; } }
		/// <summary>
		/// Always true in this stub, unlike Unity, which gives false for a scene that is not
		/// loaded.
		/// </summary>
		public bool isLoaded { get { return true; } }
		public bool IsValid() { return !string.IsNullOrEmpty(m_name); }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	// The load happens at the end of the frame: the scene's objects (not DontDestroyOnLoad ones) go, then Engine.SceneBuilder(name).
	public static class SceneManager
	{
		internal static string s_active = "";
		public static Scene GetActiveScene() { return new Scene { m_name = s_active }; }
		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
		/// <summary>
		/// The mode is ignored here and in LoadSceneAsync, so every load replaces the current
		/// scene, unlike Unity, where Additive keeps the scenes already loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			Engine.s_pendingScene = sceneName;
			Engine.s_pendingOperation = new AsyncOperation();
			return Engine.s_pendingOperation;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	// Unity Ads: always ready; a shown ad counts as watched to the end.
	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return false; } }
		public static void Initialize(string gameId) { Initialize(gameId, false); }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; Debug.Log("Advertisement.Initialize " + gameId); }
		public static bool IsReady() { return true; }
		public static bool IsReady(string placementId) { return true; }
		public static void Show() { Show(null, null); }
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(ShowOptions options) { Show(null, options); }
		/// <summary>
		/// Unity shows the ad over later frames and reports how it really ended, but this stub
		/// calls back at once with Finished, before Show returns.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show " + placementId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
