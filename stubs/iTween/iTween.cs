// Stand-in for iTween: a tween runner on the frame clock; each tween is an iTween component on the tweened object.
using System;
using System.Collections;
using UnityEngine;

[StrictLookup]
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
		easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}
	public enum LoopType { none, loop, pingPong }

	public string type, method;
	Hashtable m_args;
	float m_time, m_delay, m_elapsed, m_running;
	bool m_begun, m_reverse, m_stopped;
	EaseType m_ease;
	LoopType m_loop;
	Vector3 m_from, m_to, m_moved;
	Color m_fromColor, m_toColor;
	float m_fromValue, m_toValue;
	Vector3 m_fromVector, m_toVector;
	int m_valueKind; // 0 float, 1 Vector3, 2 Color, 3 Vector2
	bool m_local;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }

	public static void Stop() { foreach (iTween t in FindObjectsOfType<iTween>()) t.Dispose(); }
	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }
	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.method = method;
		t.m_args = args;
		t.m_time = Float(args, "time", 1f);
		t.m_delay = Float(args, "delay", 0f);
		t.m_ease = Enum<EaseType>(args, "easetype", EaseType.easeOutExpo);
		t.m_loop = Enum<LoopType>(args, "looptype", LoopType.none);
	}

	// ---- arguments: keys in any case, numbers of any type ----

	static object Arg(Hashtable args, string key)
	{
		if (args.ContainsKey(key)) return args[key];
		foreach (DictionaryEntry e in args)
			if (e.Key is string && string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}
	static bool Has(Hashtable args, string key) { return Arg(args, key) != null; }
	static float Float(Hashtable args, string key, float fallback)
	{
		object v = Arg(args, key);
		return v is IConvertible && !(v is string) ? Convert.ToSingle(v) : fallback;
	}
	static T Enum<T>(Hashtable args, string key, T fallback) where T : struct
	{
		object v = Arg(args, key);
		T e;
		if (v is T) return (T)v;
		return v != null && System.Enum.TryParse(v.ToString(), true, out e) ? e : fallback;
	}
	static Vector3 Vector(Hashtable args, string key, Vector3 current)
	{
		object v = Arg(args, key);
		if (v is Vector3) current = (Vector3)v;
		else if (v is Vector2) current = (Vector2)v;
		else if (v is Transform) current = ((Transform)v).position;
		if (Has(args, "x")) current.x = Float(args, "x", 0f);
		if (Has(args, "y")) current.y = Float(args, "y", 0f);
		if (Has(args, "z")) current.z = Float(args, "z", 0f);
		return current;
	}

	// ---- running ----

	void Update()
	{
		if (m_stopped) return;
		float dt = Equals(Arg(m_args, "ignoretimescale"), true) ? Time.unscaledDeltaTime : Time.deltaTime;
		m_elapsed += dt;
		if (m_elapsed < m_delay - 0.0001f) return;
		if (!m_begun)
		{
			m_begun = true;
			if (type != "value") ConflictCheck();
			if (m_stopped) return;
			Begin();
			Callback("onstart", Arg(m_args, "onstartparams"));
		}
		m_running += dt;
		bool end = m_running >= m_time - 0.0001f;
		float p = end ? 1f : m_running / m_time;
		Callback("onupdate", Apply(m_reverse ? 1f - p : p));
		if (!end || m_stopped) return;
		if (m_loop == LoopType.none) Dispose();
		else
		{
			m_running = 0f;
			if (m_loop == LoopType.pingPong) m_reverse = !m_reverse;
			else Apply(0f);
		}
		Callback("oncomplete", Arg(m_args, "oncompleteparams"));
	}

	// as iTween: a new move/scale/color tween of the same kind ends the running one; an identical one is dropped
	void ConflictCheck()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other.type == "value") return;
			if (other == this || !other.m_begun || other.m_stopped || other.type != type) continue;
			if (other.method != method) return;
			bool same = other.m_args.Count == m_args.Count;
			foreach (DictionaryEntry e in m_args)
				if (same && (!other.m_args.ContainsKey(e.Key) || !Equals(other.m_args[e.Key], e.Value))) same = false;
			if (same) Dispose();
			else other.Dispose();
			return;
		}
	}

	void Begin()
	{
		Transform t = transform;
		m_local = Equals(Arg(m_args, "islocal"), true);
		float distance = 0f;
		switch (type)
		{
			case "move":
				if (method == "by")
				{
					m_from = Vector3.zero;
					m_to = Vector(m_args, "amount", Vector3.zero);
					m_moved = Vector3.zero;
				}
				else
				{
					m_from = m_local ? t.localPosition : t.position;
					m_to = Vector(m_args, "position", m_from);
				}
				distance = Vector3.Distance(m_from, m_to);
				break;
			case "scale":
				m_from = t.localScale;
				// A Transform given as "scale" supplies its world position through Vector, unlike
				// iTween, which takes that transform's localScale.
				m_to = Vector(m_args, "scale", m_from);
				distance = Vector3.Distance(m_from, m_to);
				break;
			case "color":
				m_fromColor = CurrentColor();
				m_toColor = Arg(m_args, "color") is Color ? (Color)Arg(m_args, "color") : m_fromColor;
				m_toColor.r = Float(m_args, "r", m_toColor.r);
				m_toColor.g = Float(m_args, "g", m_toColor.g);
				m_toColor.b = Float(m_args, "b", m_toColor.b);
				m_toColor.a = Float(m_args, "a", Float(m_args, "alpha", m_toColor.a));
				break;
			case "value":
				object from = Arg(m_args, "from"), to = Arg(m_args, "to");
				if (from is Color) { m_valueKind = 2; m_fromColor = (Color)from; m_toColor = (Color)to; }
				else if (from is Vector3) { m_valueKind = 1; m_fromVector = (Vector3)from; m_toVector = (Vector3)to; distance = Vector3.Distance(m_fromVector, m_toVector); }
				else if (from is Vector2) { m_valueKind = 3; m_fromVector = (Vector2)from; m_toVector = (Vector2)to; distance = Vector3.Distance(m_fromVector, m_toVector); }
				else { m_fromValue = Float(m_args, "from", 0f); m_toValue = Float(m_args, "to", 0f); distance = Math.Abs(m_toValue - m_fromValue); }
				break;
		}
		if (Has(m_args, "speed")) m_time = distance / Float(m_args, "speed", 1f);
	}

	Color CurrentColor()
	{
		// Only the first Renderer on this object is read and tinted, unlike iTween's ColorTo,
		// which by default also tints the children's renderers.
		Renderer r = FindRenderer();
		return r != null ? r.material.color : Color.white;
	}
	Renderer FindRenderer()
	{
		foreach (Component c in GetComponents<Component>()) if (c is Renderer) return (Renderer)c;
		return null;
	}

	// sets the tweened property at p (0..1) and returns what onupdate receives
	object Apply(float p)
	{
		float e = Ease(m_ease, p);
		Transform t = transform;
		switch (type)
		{
			case "move":
				if (method == "by")
				{
					Vector3 now = Vector3.LerpUnclamped(m_from, m_to, e);
					object space = Arg(m_args, "space");
					t.Translate(now - m_moved, space is Space ? (Space)space : string.Equals(Convert.ToString(space), "world", StringComparison.OrdinalIgnoreCase) ? Space.World : Space.Self);
					m_moved = now;
				}
				else if (m_local) t.localPosition = Vector3.LerpUnclamped(m_from, m_to, e);
				else t.position = Vector3.LerpUnclamped(m_from, m_to, e);
				break;
			case "scale":
				t.localScale = Vector3.LerpUnclamped(m_from, m_to, e);
				break;
			case "color":
				Renderer r = FindRenderer();
				if (r != null) r.material.color = Color.LerpUnclamped(m_fromColor, m_toColor, e);
				break;
			case "value":
				if (m_valueKind == 2) return Color.LerpUnclamped(m_fromColor, m_toColor, e);
				if (m_valueKind == 1) return Vector3.LerpUnclamped(m_fromVector, m_toVector, e);
				if (m_valueKind == 3) return (Vector2)Vector3.LerpUnclamped(m_fromVector, m_toVector, e);
				return Mathf.LerpUnclamped(m_fromValue, m_toValue, e);
		}
		return Arg(m_args, "onupdateparams");
	}

	void Callback(string key, object param)
	{
		if (m_stopped && key != "oncomplete") return;
		// Only a string method name is sent. A delegate stored under the key is ignored, unlike
		// iTween, which invokes an Action<object> callback.
		string name = Arg(m_args, key) as string;
		if (string.IsNullOrEmpty(name)) return;
		GameObject target = Arg(m_args, key + "target") as GameObject;
		if (target == null && Arg(m_args, key + "target") == null) target = gameObject;
		if (target == null) return;
		if (param == null) target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		m_stopped = true;
		Destroy(this);
	}

	// ---- easing (iTween's curves on 0..1) ----

	static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : -Mathf.Pow(2f, -10f * t) + 1f;
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (-Mathf.Pow(2f, -10f * (2f * t - 1f)) + 2f);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
			{
				float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			}
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) * 0.5f : Bounce(2f * t - 1f) * 0.5f + 0.5f;
			case EaseType.spring:
				t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
				return t;
			// The Quart, Quint, Circ and Elastic eases and punch have no case here, so they fall
			// through to linear, unlike iTween, which has its own curve for each.
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
