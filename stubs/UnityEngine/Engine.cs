// Stand-in for Unity's player loop (non-Unity driver API): frames, lifecycle, messages, coroutines, invokes, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// Makes GetComponent<T>() of a stand-in type strict (null when absent) instead of adding one.
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class StrictLookupAttribute : Attribute { }

	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static Action<string> SceneBuilder;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		// every exception the engine caught from a script (Unity logs them and goes on)
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal sealed class Invocation { public MonoBehaviour m_owner; public string m_name; public float m_time, m_rate; }

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static string s_pendingScene;
		internal static AsyncOperation s_pendingOperation;
		static bool s_loading, s_quitSent;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// live root objects of the scene, active or not, prefabs excluded
		public static List<GameObject> SceneObjects
		{
			get { return s_objects.FindAll(go => !go.m_destroyed && ReferenceEquals(go.transform.m_parent, null) && !go.m_prefab); }
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_prefab = true;
			return go;
		}

		public static void PressKey(KeyCode key) { Input.s_next.Add(key); }

		public static void Run(float seconds)
		{
			// Frames are counted from FrameTime, so Run(1f) calls Frame 30 times; Unity's frames
			// have no fixed length.
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_started && b.m_awoken && Running(b)) { b.m_started = true; Send(b, "Start", false, null); }
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && Running(b)) Send(b, "Update", false, null);
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && Running(b)) Send(b, "LateUpdate", false, null);
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				if (d.Value <= Time.time + 0.0001f) { s_destroys.Remove(d); DestroyNow(d.Key); }
			if (s_pendingScene != null) LoadScene();
			if (Application.QuitRequested && !s_quitSent)
			{
				s_quitSent = true;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
					if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Send(b, "OnApplicationQuit", false, null);
			}
			Input.EndFrame();
		}

		// OnApplicationPause(bool) to every live script, as when the app goes to the background and back
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Send(b, "OnApplicationPause", true, paused);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null)) DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_pendingScene = null;
			s_pendingOperation = null;
			s_quitSent = false;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
			Application.Reset();
			PlayerPrefs.s_values = null;
			SceneManager.s_active = "";
			Exceptions.Clear();
		}

		static bool Running(MonoBehaviour b) { return b.m_enabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy; }

		static void LoadScene()
		{
			string name = s_pendingScene;
			AsyncOperation op = s_pendingOperation;
			s_pendingScene = null;
			s_pendingOperation = null;
			foreach (GameObject go in SceneObjects)
				if (!go.m_dontDestroy) DestroyNow(go);
			SceneManager.s_active = name;
			Time.LevelLoaded();
			s_loading = true;
			try { if (SceneBuilder != null) SceneBuilder(name); }
			finally { s_loading = false; }
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Wake(b);
			if (op != null) op.m_done = true;
		}

		// ---- lifecycle ----

		internal static void Wake(MonoBehaviour b)
		{
			if (s_loading) return;
			if (!b.m_awoken) { b.m_awoken = true; Send(b, "Awake", false, null); }
			if (b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy) { b.m_onEnabled = true; Send(b, "OnEnable", false, null); }
		}

		internal static void WakeTree(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
				if (!go.m_destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed) Wake((MonoBehaviour)c);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.m_children) list.Add(c.gameObject);
			return list;
		}

		internal static List<KeyValuePair<GameObject, bool>> LiveStates(GameObject root)
		{
			return Subtree(root).ConvertAll(go => new KeyValuePair<GameObject, bool>(go, !go.m_destroyed && go.activeInHierarchy));
		}

		// after SetActive or SetParent: OnDisable for what went inactive, Awake/OnEnable for what became active
		internal static void HierarchyChanged(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> e in before)
				if (e.Value && !e.Key.activeInHierarchy)
					foreach (Component c in e.Key.m_components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (ReferenceEquals(b, null)) continue;
						StopCoroutines(b, co => true);
						if (b.m_onEnabled) { b.m_onEnabled = false; Send(b, "OnDisable", false, null); }
					}
			foreach (KeyValuePair<GameObject, bool> e in before)
				if (!e.Value && !e.Key.m_destroyed && e.Key.activeInHierarchy)
					foreach (Component c in e.Key.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed) Wake((MonoBehaviour)c);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component comp = obj as Component;
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (!ReferenceEquals(comp, null)) { EndComponent(comp); comp.m_gameObject.m_components.Remove(comp); }
				obj.m_destroyed = true;
				return;
			}
			List<GameObject> tree = Subtree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_onEnabled) { ((MonoBehaviour)c).m_onEnabled = false; Send(c, "OnDisable", false, null); }
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray()) EndComponent(c);
			Transform parent = go.transform.m_parent;
			if (!ReferenceEquals(parent, null)) parent.m_children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
				s_objects.Remove(g);
			}
		}

		static void EndComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!ReferenceEquals(b, null) && !b.m_destroyed)
			{
				if (b.m_onEnabled) { b.m_onEnabled = false; Send(b, "OnDisable", false, null); }
				if (b.m_awoken) Send(b, "OnDestroy", false, null);
				StopCoroutines(b, co => true);
				s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, b));
				s_behaviours.Remove(b);
			}
			c.m_destroyed = true;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] methods;
			if (s_methods.TryGetValue(key, out methods)) return methods;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			methods = list.ToArray();
			s_methods[key] = methods;
			return methods;
		}

		// Calls the named method on the component (private too); true when it has one. A returned IEnumerator runs as a coroutine.
		internal static bool Send(Component c, string name, bool hasArg, object arg)
		{
			MethodInfo pick = null;
			object[] args = null;
			MethodInfo[] methods = Methods(c.GetType(), name);
			object v;
			if (hasArg)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 1 && Convert(arg, m.GetParameters()[0].ParameterType, out v)) { pick = m; args = new[] { v }; break; }
			if (pick == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null && !hasArg)
				foreach (MethodInfo m in methods)
					if (Convert(null, m.GetParameters()[0].ParameterType, out v)) { pick = m; args = new[] { v }; break; }
			if (pick == null) return false;
			object result = Call(c, pick, args);
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
			return true;
		}

		static object Call(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		// numbers are converted to the receiver's type (floats truncated to integers); numbers and text convert both ways
		static bool Convert(object arg, Type t, out object v)
		{
			v = arg;
			if (arg == null) { v = t.IsValueType ? Activator.CreateInstance(t) : null; return true; }
			if (t.IsInstanceOfType(arg)) return true;
			if (t == typeof(string) && arg.GetType().IsPrimitive) { v = System.Convert.ToString(arg, CultureInfo.InvariantCulture); return true; }
			if (!t.IsPrimitive || t == typeof(char)) return false;
			try
			{
				if (arg is string) { v = System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture); return true; }
				if (!arg.GetType().IsPrimitive) return false;
				if ((arg is float || arg is double) && t != typeof(float) && t != typeof(double)) arg = Math.Truncate(System.Convert.ToDouble(arg));
				v = System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
				return true;
			}
			catch (FormatException) { return false; }
			catch (OverflowException) { return false; }
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour b, string name, object arg)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				object v = null;
				if (m.GetParameters().Length == 0 || Convert(arg, m.GetParameters()[0].ParameterType, out v))
					return Call(b, m, m.GetParameters().Length == 0 ? null : new[] { v }) as IEnumerator;
			}
			Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}

		// ---- invokes and coroutines ----

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || i.m_time > Time.time + 0.0001f) continue;
				if (i.m_rate > 0f) i.m_time += i.m_rate;
				else s_invokes.Remove(i);
				if (i.m_owner.m_destroyed) continue;
				bool found = false;
				foreach (MethodInfo m in Methods(i.m_owner.GetType(), i.m_name))
					if (m.GetParameters().Length == 0) { Call(i.m_owner, m, null); found = true; break; }
				if (!found) Debug.LogError("Trying to Invoke method: " + i.m_owner.GetType().Name + "." + i.m_name + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines)
				if (ReferenceEquals(co.m_owner, owner) && match(co)) co.m_done = true;
			s_coroutines.RemoveAll(co => co.m_done);
		}

		static void Step(Coroutine co)
		{
			while (co.m_stack.Count > 0 && !co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); break; }
				if (co.m_done) return;
				if (!moved) { co.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				if (y is WaitForSeconds) co.m_until = Time.time + ((WaitForSeconds)y).m_seconds;
				if (y is WaitForSecondsRealtime) co.m_until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).m_seconds;
				return;
			}
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= co.m_frame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_until - 0.0001f;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.m_until - 0.0001f;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WaitUntil) return ((WaitUntil)w).m_predicate();
			if (w is WaitWhile) return !((WaitWhile)w).m_predicate();
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && Ready(co, endOfFrame)) Step(co);
		}
	}

	// The host's address map for WWW: url prefix -> replacement prefix, or url prefix -> an answer made in-process.
	public static class Servers
	{
		public static Dictionary<string, string> Map = new Dictionary<string, string>();
		public static Dictionary<string, Func<string, WWWForm, string>> Handlers = new Dictionary<string, Func<string, WWWForm, string>>();
	}
}
