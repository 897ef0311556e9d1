// Part of the UnityEngine engine stand-in: the host that drives frames, lifecycle, messages, coroutines, cloning.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace UnityEngine;
public class YieldInstruction { }
public sealed class WaitForFixedUpdate : YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public class AsyncOperation : YieldInstruction
{
	public bool isDone { get; internal set; }
}
public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour owner; internal IEnumerator it; internal object wait; internal int frame;
	internal bool done; internal Coroutine waiter;
}

public static class Host
{
	public static bool ThrowExceptions { get; set; }
	internal static List<GameObject> all = new();
	static List<Coroutine> cos = new();
	static List<Object> doomed = new();
	static Dictionary<string, Action> levels = new();
	static List<(AsyncOperation op, Action build)> loads = new();
	static Dictionary<(Type, string), MethodInfo> cache = new();
	static float acc;
	const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

	public static GameObject[] Roots => all.Where(g => g.tr.p == null && !g.prefab).ToArray();
	internal static IEnumerable<GameObject> Scene() => all.Where(g => g.activeInHierarchy).ToArray();
	internal static IEnumerable<Object> FindAll(Type t) => typeof(GameObject).IsAssignableFrom(t) ? Scene() : Scene().SelectMany(g => g.comps).Where(t.IsInstanceOfType);
	static List<MonoBehaviour> Live(bool on = true) => Scene().SelectMany(g => g.comps).OfType<MonoBehaviour>().Where(b => b.on || !on).ToList();

	public static void MakePrefab(GameObject g)
	{
		g.prefab = true;
		foreach (var b in g.GetComponentsInChildren<Behaviour>(true)) { b.on = false; if (b is MonoBehaviour m) StopAll(m); }
	}
	public static void RegisterLevel(string name, Action build) => levels[name] = build;
	internal static AsyncOperation Load(string name)
	{
		var op = new AsyncOperation();
		if (name == null) loads.Add((op, delegate { }));
		else if (levels.TryGetValue(name, out var b)) loads.Add((op, b));
		else { Debug.LogError("Level '" + name + "' couldn't be loaded"); op.isDone = true; }
		return op;
	}
	public static void PressKey(KeyCode key) => Input.pend.Add(key);
	public static void TouchDown(Vector2 screenPos) => Input.q.Enqueue((0, screenPos));
	public static void TouchMove(Vector2 screenPos) => Input.q.Enqueue((1, screenPos));
	public static void TouchUp() => Input.q.Enqueue((2, default));
	public static void Pause(bool paused) { foreach (var b in Live(false)) Call(b, "OnApplicationPause", paused); }
	public static void Quit() { foreach (var b in Live(false)) Call(b, "OnApplicationQuit"); PlayerPrefs.Save(); }
	public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Step(); }

	public static void Step(float d = 1f / 60)
	{
		Time.deltaTime = d; Time.time += d; Time.frameCount++;
		Input.Latch();
		foreach (var l in loads.ToArray())
		{
			loads.Remove(l);
			try { l.build(); } catch (Exception e) { Report(e); }
			l.op.isDone = true;
		}
		Starts();
		acc += d;
		while (acc >= Time.fixedDeltaTime - 1e-5f)
		{
			acc -= Time.fixedDeltaTime; Time.deltaTime = Time.fixedDeltaTime;
			Starts(); Phase("FixedUpdate"); Physics.Step(Time.fixedDeltaTime); Resume(0);
		}
		Time.deltaTime = d;
		Starts(); Phase("Update"); Resume(1);
		foreach (var g in Scene()) foreach (var c in g.comps.ToArray()) if (!c.dead && (!(c is Behaviour b) || b.on)) c.Tick(d);
		// WaitForEndOfFrame coroutines resume right after LateUpdate here, because no rendering
		// runs; Unity resumes them only after cameras and GUI have rendered the frame.
		Phase("LateUpdate"); Resume(2);
		while (doomed.Count > 0)
		{
			var now = doomed.ToList(); doomed.Clear();
			foreach (var o in now) DestroyNow(o);
		}
	}

	public static void Reset()
	{
		foreach (var g in all) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
		all.Clear(); cos.Clear(); doomed.Clear(); levels.Clear(); loads.Clear(); cache.Clear(); acc = 0;
		Time.deltaTime = Time.time = 0; Time.frameCount = 0; Time.fixedDeltaTime = 0.02f;
		Input.Reset(); Shader.Reset(); Physics.Reset(); PlayerPrefs.Reload();
		Screen.width = 640; Screen.height = 960; Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	// lifecycle
	static void Starts() { foreach (var b in Live()) if (b.on && !b.started) { b.started = true; Call(b, "Start"); } }
	static void Phase(string m) { foreach (var b in Live()) if (b.on && !b.dead && b.started) Call(b, m); }
	internal static void Wake(Component c)
	{
		if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour m) Call(m, "Awake"); }
		if (c is Behaviour b) Refresh(b);
	}
	internal static void Refresh(Behaviour b, bool off = false)
	{
		bool want = !off && b.en && b.awoken && !b.dead && b.go.activeInHierarchy;
		if (want != b.on) { b.on = want; b.Switched(); }
	}
	internal static void ActiveChanged(GameObject g, bool was)
	{
		bool now = g.activeInHierarchy;
		if (now && !was) Activate(g); else if (was && !now) Deactivate(g, false);
	}
	static void Activate(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) if (!c.dead && g.activeInHierarchy) Wake(c);
		foreach (var k in g.tr.kids.ToArray()) if (k.go.activeInHierarchy) Activate(k.go);
	}
	static void Deactivate(GameObject g, bool off)
	{
		foreach (var c in g.comps.ToArray()) if (c is Behaviour b) { Refresh(b, off); if (b is MonoBehaviour m) StopAll(m); }
		foreach (var k in g.tr.kids.ToArray()) Deactivate(k.go, off);
	}

	// destruction
	internal static void DestroyLater(Object o) { if (!(o is null)) doomed.Add(o); }
	internal static void DestroyNow(Object o)
	{
		if (o is null || o.dead) return;
		if (o is GameObject g)
		{
			Deactivate(g, true); Kill(g);
			g.tr.p?.kids.Remove(g.tr); g.tr.p = null;
		}
		else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed");
		else if (o is Component c) { if (c is Behaviour b) Refresh(b, true); KillComp(c); c.go.comps.Remove(c); }
		else o.dead = true;
	}
	static void KillComp(Component c)
	{
		if (c is MonoBehaviour m) { StopAll(m); if (m.awoken) Call(m, "OnDestroy"); }
		c.dead = true;
	}
	static void Kill(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) KillComp(c);
		foreach (var k in g.tr.kids.ToArray()) Kill(k.go);
		g.dead = true; all.Remove(g);
	}

	// messages
	static MethodInfo Find(Type t, string m)
	{
		if (cache.TryGetValue((t, m), out var mi)) return mi;
		for (var k = t; k != null && k != typeof(MonoBehaviour) && mi == null; k = k.BaseType)
			mi = k.GetMethods(BF)
				.FirstOrDefault(x => x.Name == m && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1);
		return cache[(t, m)] = mi;
	}
	internal static void Report(Exception e)
	{
		if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
		if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
		Debug.LogException(e);
	}
	static object Conv(object v, Type t)
	{
		if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t.IsInstanceOfType(v)) return v;
		try
		{
			if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, Convert.ToInt64(v));
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
		catch (Exception) { return v; }
	}
	internal static bool Call(MonoBehaviour b, string m, object v = null)
	{
		var mi = Find(b.GetType(), m);
		if (mi == null) return false;
		var ps = mi.GetParameters();
		try { if (mi.Invoke(b, ps.Length == 0 ? null : new[] { Conv(v, ps[0].ParameterType) }) is IEnumerator e) b.StartCoroutine(e); }
		catch (Exception e) when (e is TargetInvocationException || e is ArgumentException) { Report(e); }
		return true;
	}
	internal static void Send(GameObject g, string m, object v, SendMessageOptions o)
	{
		if (!g.activeInHierarchy) return;
		bool any = false;
		foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) any |= Call(b, m, v);
		if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
	}

	// coroutines
	internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e)
	{
		if (e == null) return null;
		if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
		var c = new Coroutine { owner = b, it = e }; cos.Add(c); Advance(c); return c;
	}
	internal static void StopAll(MonoBehaviour b) { foreach (var c in cos) if (c.owner == (object)b) c.done = true; }
	static void Advance(Coroutine c)
	{
		while (!c.done)
		{
			bool more;
			try { more = c.it.MoveNext(); } catch (Exception e) { c.done = true; Report(e); return; }
			if (!more)
			{
				c.done = true; var w = c.waiter; c.waiter = null;
				if (w != null && w.wait == c) Advance(w);
				return;
			}
			object y = c.it.Current; c.frame = Time.frameCount; c.wait = y;
			if (y is IEnumerator ie) { var s = new Coroutine { owner = c.owner, it = ie, waiter = c }; c.wait = s; cos.Add(s); Advance(s); return; }
			if (y is Coroutine s2) { if (s2.done) continue; s2.waiter = c; }
			return;
		}
	}
	static void Resume(int kind)
	{
		foreach (var c in cos.ToArray())
		{
			if (c.done) continue;
			if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
			var w = c.wait;
			// A yielded null or number resumes one frame later, after Update, as in Unity; but
			// here any other YieldInstruction subclass that is not one of the three checked types
			// also waits just one frame, whatever Unity would make it wait.
			bool ready = kind == 0 ? w is WaitForFixedUpdate : kind == 2 ? w is WaitForEndOfFrame :
				c.frame < Time.frameCount && (w is AsyncOperation a ? a.isDone :
				w is Coroutine s ? s.done : !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
			if (ready) Advance(c);
		}
		cos.RemoveAll(c => c.done);
	}

	// cloning
	static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
	internal static Object Clone(Object o, Vector3? pos, Quaternion? rot)
	{
		if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
		if (o is Component oc) { var cg = (GameObject)Clone(oc.go, pos, rot); return cg.comps[oc.go.comps.IndexOf(oc)]; }
		if (!(o is GameObject src)) return o.Copy();
		var map = new Dictionary<Object, Object>();
		var root = Build(src, map, null);
		root.name = src.name + "(Clone)"; root.self = false;
		if (pos != null) root.tr.lp = pos.Value;
		if (rot != null) root.tr.lr = rot.Value;
		foreach (var kv in map) if (kv.Key is Component a && !(a is Transform)) CopyFields(a, kv.Value, map, 0);
		root.SetActive(src.self);
		return root;
	}
	static GameObject Build(GameObject s, Dictionary<Object, Object> map, Transform parent)
	{
		var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
		map[s] = g; map[s.tr] = g.tr;
		g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
		if (parent != null) { g.tr.p = parent; parent.kids.Add(g.tr); }
		foreach (var c in s.comps.Skip(1)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
		foreach (var k in s.tr.kids) Build(k.go, map, g.tr);
		return g;
	}
	static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
	{
		var ours = typeof(Object).Assembly;
		for (var t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			foreach (var f in t.GetFields(BF))
				if (!f.IsNotSerialized && !f.IsInitOnly && (t.Assembly == ours || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					f.SetValue(d, CopyVal(f.GetValue(s), map, depth));
		if (s is Behaviour b) ((Behaviour)d).en = b.en;
	}
	static object CopyVal(object v, Dictionary<Object, Object> map, int depth)
	{
		if (v == null) return null;
		if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
		var t = v.GetType();
		if (t.IsPrimitive || t.IsEnum || v is string || depth > 8 || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
		if (v is Array a)
		{
			var n = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) n.SetValue(CopyVal(a.GetValue(i), map, depth + 1), i);
			return n;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			var n = (IList)Activator.CreateInstance(t);
			foreach (var e in (IList)v) n.Add(CopyVal(e, map, depth + 1));
			return n;
		}
		// A value whose type lacks [Serializable] is shared by reference with the original here,
		// whereas Unity's Instantiate copies only serialized data, so such a field in a Unity
		// clone keeps the value its own initialiser gives.
		if ((t.Attributes & TypeAttributes.Serializable) == 0) return v;
		object r;
		if (t.IsValueType) r = memberwise.Invoke(v, null);
		else try { r = Activator.CreateInstance(t, true); } catch (MissingMethodException) { r = RuntimeHelpers.GetUninitializedObject(t); }
		CopyFields(v, r, map, depth + 1);
		return r;
	}
}
