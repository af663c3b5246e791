// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: coroutines, Invoke, and the lifecycle flags the engine keeps.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.transform; } }
		internal override string GetName() { return ReferenceEquals(m_gameObject, null) ? base.GetName() : m_gameObject.name; }
		internal override void SetName(string value) { if (ReferenceEquals(m_gameObject, null)) base.SetName(value); else m_gameObject.name = value; }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (ReferenceEquals(b, null) || m_destroyed) return;
				if (value && m_gameObject.activeInHierarchy) Engine.Wake(b);
				else if (!value && b.m_onEnabled) { b.m_onEnabled = false; Engine.Send(b, "OnDisable", false, null); }
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		/// <summary>
		/// Starts false here; Unity's useGUILayout defaults to true.
		/// </summary>
		public bool useGUILayout { get; set; }
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallForEnumerator(this, methodName, value);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, co => co.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, co => co == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, co => co.m_name == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, co => true); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		/// <summary>
		/// A repeatRate of zero or less makes this a single call here, which is how Invoke uses it
		/// by passing -1f; Unity's InvokeRepeating throws for a rate at or below 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_name = methodName, m_time = Time.time + time, m_rate = repeatRate });
		}
		public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, this)); }
		public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, this) && i.m_name == methodName); }
		public bool IsInvoking() { return Engine.s_invokes.Exists(i => ReferenceEquals(i.m_owner, this)); }
		public bool IsInvoking(string methodName) { return Engine.s_invokes.Exists(i => ReferenceEquals(i.m_owner, this) && i.m_name == methodName); }
	}
}
