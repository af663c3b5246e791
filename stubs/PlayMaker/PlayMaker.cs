// Stand-in for PlayMaker (PlayMakerFSM, HutongGames.PlayMaker.Fsm and its variables): keeps the variables and records the events sent; the graphs are not written.
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm m_fsm;

	// Not copied by Instantiate: each copy has its own variables and events.
	public Fsm Fsm { get { if (m_fsm == null) m_fsm = new Fsm(); return m_fsm; } }
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public FsmVariables FsmVariables { get { return Fsm.Variables; } }

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}
}

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public string Name = "FSM";
		public readonly FsmVariables Variables = new FsmVariables();
		public readonly List<string> SentEvents = new List<string>();

		public void Event(string fsmEventName)
		{
			SentEvents.Add(fsmEventName);
		}
	}

	// A variable asked for by name is made on first request; the same object comes back after.
	public class FsmVariables
	{
		readonly Dictionary<string, NamedVariable> m_vars = new Dictionary<string, NamedVariable>();

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (m_vars.TryGetValue(name, out v) && v is T) return (T)v;
			T made = new T();
			made.Name = name;
			m_vars[name] = made;
			return made;
		}

		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
		public FsmColor GetFsmColor(string name) { return Get<FsmColor>(name); }
		public FsmTexture GetFsmTexture(string name) { return Get<FsmTexture>(name); }
	}

	public abstract class NamedVariable
	{
		public string Name;
	}

	public class FsmString : NamedVariable { public string Value = ""; }
	public class FsmFloat : NamedVariable { public float Value; }
	public class FsmVector3 : NamedVariable { public Vector3 Value; }
	public class FsmColor : NamedVariable { public Color Value; }
	public class FsmTexture : NamedVariable { public Texture Value; }
}
