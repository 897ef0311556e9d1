// Part of the UnityEngine engine stand-in: Object, GameObject, Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;
public class Object
{
	static int ids;
	internal int id = ++ids;
	internal bool dead;
	string n = "";
	public virtual string name { get => n; set => n = value; }
	public override string ToString() => name + " (" + GetType().Name + ")";
	public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
	public override int GetHashCode() => id;
	static bool Alive(Object o) => !(o is null) && !o.dead;
	public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => Alive(o);
	internal Object Copy() { var c = (Object)MemberwiseClone(); c.id = ++ids; c.name = name + "(Clone)"; return c; }
	public static Object Instantiate(Object original) => Host.Clone(original, null, null);
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);
	public static void Destroy(Object obj) => Host.DestroyLater(obj);
	/// <summary>
	/// The allowDestroyingAssets argument is ignored here and the object is always handed to
	/// Host.DestroyNow, unlike Unity, where DestroyImmediate refuses to destroy assets unless that
	/// argument is true.
	/// </summary>
	public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Host.DestroyNow(obj);
	public static Object FindObjectOfType(Type t) => Host.FindAll(t).FirstOrDefault();
	public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	public static T[] FindObjectsOfType<T>() where T : Object => Host.FindAll(typeof(T)).Cast<T>().ToArray();
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object
{
	internal List<Component> comps = new();
	internal bool self = true, prefab;
	internal Transform tr;
	public string tag { get; set; } = "Untagged";
	/// <summary>
	/// This stub stores any layer number as given, unlike Unity, which accepts only layers 0 to 31
	/// and logs an error for any other value.
	/// </summary>
	public int layer { get; set; }
	public GameObject(string name = "New Game Object", params Type[] components)
	{
		this.name = name; tr = new Transform(); Attach(tr); Host.all.Add(this);
		foreach (var t in components) AddComponent(t);
	}
	internal void Attach(Component c) { c.go = this; comps.Add(c); }
	internal bool Chain => self && (tr.p == null || tr.p.go.Chain);
	internal bool InPrefab => prefab || tr.p != null && tr.p.go.InPrefab;
	public Transform transform => tr;
	public GameObject gameObject => this;
	public bool activeSelf => self;
	public bool activeInHierarchy => !dead && Chain && !InPrefab;
	public void SetActive(bool value) { if (value == self) return; bool was = activeInHierarchy; self = value; Host.ActiveChanged(this, was); }
	public bool CompareTag(string t) => tag == t;
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type t)
	{
		foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			foreach (var q in new[] { r.a, r.b, r.c }) if (q != null && GetComponent(q) == null) AddComponent(q);
		var c = (Component)Activator.CreateInstance(t, true);
		Attach(c);
		if (activeInHierarchy) Host.Wake(c);
		return c;
	}
	public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
	public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	IEnumerable<GameObject> Walk(bool all) { if (all || Chain) { yield return this; foreach (var k in tr.kids.ToArray()) foreach (var g in k.go.Walk(all)) yield return g; } }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
	public T GetComponentInChildren<T>() => Walk(false).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault();
	public T GetComponentInParent<T>() { for (var t = tr; t != null; t = t.p) { var c = t.go.GetComponent<T>(); if (c != null) return c; } return default; }
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) => Host.Send(this, methodName, value, options);
	public void SendMessage(string methodName, SendMessageOptions options) => Host.Send(this, methodName, null, options);
	static bool Match(Transform t, string[] p, int i, bool rooted) => t.name == p[i] && (i == 0 ? !rooted || t.p == null : t.p != null && Match(t.p, p, i - 1, rooted));
	public static GameObject Find(string name)
	{
		var p = name.Trim('/').Split('/');
		return Host.Scene().FirstOrDefault(g => Match(g.tr, p, p.Length - 1, name.StartsWith("/")));
	}
	public static GameObject FindGameObjectWithTag(string tag) => Host.Scene().FirstOrDefault(g => g.tag == tag);
}

public class Component : Object
{
	internal GameObject go;
	internal bool awoken, started;
	internal virtual void Tick(float dt) { }
	public GameObject gameObject => go;
	public Transform transform => go.tr;
	public override string name { get => go.name; set => go.name = value; }
	public string tag { get => go.tag; set => go.tag = value; }
	public bool CompareTag(string t) => go.tag == t;
	public T GetComponent<T>() => go.GetComponent<T>();
	public Component GetComponent(Type t) => go.GetComponent(t);
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) => go.SendMessage(methodName, value, options);
	public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Camera camera => GetComponent<Camera>();
	public Renderer renderer => GetComponent<Renderer>();
	public Collider collider => GetComponent<Collider>();
	public Animation animation => GetComponent<Animation>();
	public AudioSource audio => GetComponent<AudioSource>();
}

public class Behaviour : Component
{
	internal bool en = true, on;
	public bool enabled { get => en; set { en = value; Host.Refresh(this); } }
	internal virtual void Switched() { }
}

public class MonoBehaviour : Behaviour
{
	internal override void Switched() => Host.Call(this, on ? "OnEnable" : "OnDisable");
	public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCo(this, routine);
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
	internal Type a, b, c;
	public RequireComponent(Type a, Type b = null, Type c = null) { this.a = a; this.b = b; this.c = c; }
}
public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }
public sealed class ExecuteInEditMode : Attribute { }
public sealed class SerializeField : Attribute { }
