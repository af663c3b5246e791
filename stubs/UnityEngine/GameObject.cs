// Stand-in for UnityEngine.GameObject: components, active state, tag, Find, SendMessage; lenient GetComponent of stand-ins.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_prefab;
		internal bool m_dontDestroy;
		internal string m_tag = "Untagged";
		readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.s_objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return ReferenceEquals(p, null) ? !m_prefab : p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			List<KeyValuePair<GameObject, bool>> before = Engine.LiveStates(this);
			m_activeSelf = value;
			Engine.HierarchyChanged(before);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour) Engine.s_behaviours.Add((MonoBehaviour)c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && Find(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour && activeInHierarchy && !m_destroyed) Engine.Wake((MonoBehaviour)c);
			return c;
		}

		Component Find(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// Stand-in components (defined in this assembly, concrete) are added when missing: scenes and prefabs are not written.
		internal static bool Lenient(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(GameObject).Assembly
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform)
				&& !t.IsDefined(typeof(StrictLookupAttribute), false);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			if (c == null && !m_destroyed && Lenient(type)) c = AddComponent(type);
			return c;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			if (all.Length > 0) return all[0];
			return !m_destroyed && Lenient(type) ? AddComponent(type) : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Engine.Subtree(this))
				if (includeInactive || ActiveUnder(go)) list.AddRange(go.GetComponents(type));
			return list.ToArray();
		}

		bool ActiveUnder(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = ReferenceEquals(t, m_transform) ? null : t.parent)
				if (!t.gameObject.m_activeSelf) return false;
			return true;
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.Find(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { Send(this, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(this, methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(this, methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(this, methodName, true, value, options); }
		public void BroadcastMessage(string methodName) { Broadcast(methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Broadcast(methodName, true, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, false, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Broadcast(methodName, true, parameter, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			for (Transform t = m_transform; t != null; t = t.parent)
				found |= Send(t.gameObject, methodName, true, value, SendMessageOptions.DontRequireReceiver);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		void Broadcast(string methodName, bool hasArg, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject go in Engine.Subtree(this))
				if (go.activeInHierarchy) found |= Send(go, methodName, hasArg, value, SendMessageOptions.DontRequireReceiver);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Send(GameObject go, string methodName, bool hasArg, object value, SendMessageOptions options)
		{
			bool found = false;
			if (!go.m_destroyed)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && !c.m_destroyed) found |= Engine.Send(c, methodName, hasArg, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return found;
		}

		// Active scene objects only, by name or by path ("a/b/c"; a leading "/" means from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (GameObject go in Engine.s_objects.ToArray())
			{
				if (go.m_destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i]) break;
				}
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.s_objects.FindAll(go => !go.m_destroyed && go.m_tag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
