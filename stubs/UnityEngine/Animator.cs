// Part of the UnityEngine engine stand-in: Animator as a small state machine filled by the scene.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;
public struct AnimatorStateInfo
{
	internal int shortHash;
	public int nameHash;
	public float normalizedTime, length;
	public bool loop;
}

public class Animator : Behaviour
{
	/// <summary>
	/// States, transitions, events and per-state velocities are built by calls to AddState,
	/// AddTransition, AddEvent and SetMotion, which Unity's Animator does not have; in Unity they
	/// all come from the controller asset.
	/// </summary>
	class State { public string name; public int hash, full; public float length; public bool loop; public Vector3 velocity; public List<(float at, string method)> events = new(); }
	class Transition { public State from, to; public int trigger, boolHash; public bool boolValue; public float exitTime, duration; }
	class Controller { public List<State> states = new(); public List<Transition> transitions = new(); }
	Controller ctrl = new Controller();
	public float speed = 1;
	[NonSerialized] State cur, next;
	[NonSerialized] float time, nextTime, blend, blendDuration;
	[NonSerialized] HashSet<int> triggers = new();
	[NonSerialized] Dictionary<int, bool> bools = new();
	[NonSerialized] Vector3 delta;
	[NonSerialized] Quaternion deltaRot = Quaternion.identity;
	/// <summary>
	/// deltaPosition is the SetMotion velocity of the state, blended during a crossfade, times the
	/// scaled step. Unity instead reads root motion from the clips' curves.
	/// </summary>
	public Vector3 deltaPosition => delta;
	public Quaternion deltaRotation => deltaRot;

	public static int StringToHash(string name)
	{
		uint h = 2166136261;
		foreach (char c in name) { h ^= c; h *= 16777619; }
		return (int)h;
	}

	public void AddState(string name, float length, bool loop = false) =>
		ctrl.states.Add(new State { name = name, hash = StringToHash(name), full = StringToHash("Base Layer." + name), length = length, loop = loop });
	State Get(string name) { var s = Find(StringToHash(name)); if (s == null) throw new ArgumentException("Animator has no state " + name); return s; }
	State Find(int hash) => ctrl.states.FirstOrDefault(s => s.hash == hash || s.full == hash);
	public void SetMotion(string state, Vector3 velocity) => Get(state).velocity = velocity;
	public void AddEvent(string state, float normalizedTime, string method) => Get(state).events.Add((normalizedTime, method));
	public void AddTransition(string from, string to, string trigger = null, float exitTime = -1, string boolName = null, bool boolValue = true, float duration = 0)
	{
		if (trigger == null && boolName == null && exitTime < 0) exitTime = 1;
		ctrl.transitions.Add(new Transition
		{
			from = from == "Any" ? null : Get(from), to = Get(to), trigger = trigger == null ? 0 : StringToHash(trigger),
			boolHash = boolName == null ? 0 : StringToHash(boolName), boolValue = boolValue, exitTime = exitTime, duration = duration
		});
	}

	public void SetTrigger(int id) => triggers.Add(id);
	public void SetTrigger(string name) => SetTrigger(StringToHash(name));
	public void ResetTrigger(int id) => triggers.Remove(id);
	public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
	public void SetBool(int id, bool value) => bools[id] = value;
	public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
	public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
	public bool GetBool(string name) => GetBool(StringToHash(name));

	public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
	public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
	{
		var s = Find(stateNameHash);
		if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
		if (float.IsNegativeInfinity(normalizedTime)) { Begin(); if (s == cur && next == null) return; normalizedTime = 0; }
		Go(s, 0, normalizedTime);
	}
	public void CrossFade(string stateName, float transitionDuration) => CrossFade(StringToHash(stateName), transitionDuration);
	public void CrossFade(int stateNameHash, float transitionDuration)
	{
		var s = Find(stateNameHash);
		if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
		Begin(); Go(s, transitionDuration * (cur?.length ?? 1), 0);
	}

	AnimatorStateInfo Info(State s, float t) => s == null ? default : new AnimatorStateInfo
	{ nameHash = s.full, shortHash = s.hash, length = s.length, loop = s.loop, normalizedTime = s.length > 0 ? t / s.length : 0 };
	/// <summary>
	/// layerIndex is ignored because one base layer is kept, while Unity returns the state of the
	/// given layer.
	/// </summary>
	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Begin(); return Info(cur, time); }
	public string GetCurrentStateName() { Begin(); return cur?.name; }
	public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => Info(next, nextTime);

	void Begin() { if (cur == null && ctrl.states.Count > 0) Go(ctrl.states[0], 0, 0); }
	void Go(State s, float duration, float normalizedTime)
	{
		if (duration > 0 && cur != null) { next = s; nextTime = normalizedTime * s.length; blend = 0; blendDuration = duration; }
		else { cur = s; next = null; time = normalizedTime * s.length; }
		foreach (var e in s.events.ToArray()) if (e.at == normalizedTime) Fire(e.method);
	}
	void Fire(string m) { if (go.activeInHierarchy) go.SendMessage(m, SendMessageOptions.DontRequireReceiver); }
	void Advance(State s, ref float t, float dt)
	{
		float p = s.length > 0 ? t / s.length : 0; t += dt;
		float n = s.length > 0 ? t / s.length : 0;
		foreach (var e in s.events.ToArray())
			if (s.loop ? Math.Floor(n - e.at) > Math.Floor(p - e.at) : p < e.at && e.at <= n) Fire(e.method);
	}
	bool Ready(Transition tr)
	{
		float nt = cur.length > 0 ? time / cur.length : 1;
		return (tr.trigger == 0 || triggers.Contains(tr.trigger)) && (tr.exitTime < 0 || nt >= tr.exitTime)
			&& (tr.boolHash == 0 || GetBool(tr.boolHash) == tr.boolValue);
	}

	public void Update(float deltaTime)
	{
		Begin(); delta = Vector3.zero; deltaRot = Quaternion.identity;
		if (cur == null) return;
		float d = deltaTime * speed;
		delta = (next == null ? cur.velocity : Vector3.Lerp(cur.velocity, next.velocity, blend / blendDuration)) * d;
		var was = cur;
		Advance(cur, ref time, d);
		if (next != null && cur == was)
		{
			Advance(next, ref nextTime, d); blend += d;
			if (blend >= blendDuration && next != null) { cur = next; time = nextTime; next = null; }
		}
		else if (next == null && cur == was)
		{
			var tr = ctrl.transitions.Where(x => x.from == null).Concat(ctrl.transitions.Where(x => x.from == cur))
				.FirstOrDefault(x => (x.from != null || x.to != cur) && Ready(x));
			if (tr != null) { if (tr.trigger != 0) triggers.Remove(tr.trigger); Go(tr.to, tr.duration, 0); }
		}
	}
	internal override void Tick(float dt) => Update(dt);
}
