// Part of the UnityEngine engine stand-in: colliders, Rigidbody, raycasts against boxes, sphere triggers.
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;
public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

public class Collider : Component
{
	public bool enabled = true, isTrigger;
	public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	internal static float Max(Vector3 s) => Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
}
public class SphereCollider : Collider
{
	public Vector3 center;
	public float radius = 0.5f;
	public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * radius * Max(transform.lossyScale)));
}
public class BoxCollider : Collider
{
	public Vector3 center, size = Vector3.one;
	public override Bounds bounds { get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
}
public class CharacterController : Collider
{
	public Vector3 center;
	public float radius = 0.5f, height = 2;
	/// <summary>
	/// This stub moves the transform by the full motion with no collision checks and always returns
	/// CollisionFlags.None, unlike Unity's CharacterController, which stops at colliders and
	/// reports the sides it touched.
	/// </summary>
	public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
}

public class Collider2D : Behaviour
{
	public bool isTrigger;
	public virtual bool OverlapPoint(Vector2 point) => false;
	protected Vector2 Local(Vector2 p) => transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
}
public class BoxCollider2D : Collider2D
{
	public Vector2 center, size = Vector2.one;
	public override bool OverlapPoint(Vector2 point)
	{
		Vector2 l = Local(point) - center;
		return Mathf.Abs(l.x) <= Mathf.Abs(size.x) / 2 && Mathf.Abs(l.y) <= Mathf.Abs(size.y) / 2;
	}
}
public class PolygonCollider2D : Collider2D
{
	public Vector2[] points = new Vector2[0];
	public override bool OverlapPoint(Vector2 point)
	{
		Vector2 l = Local(point); bool inside = false; var p = points;
		for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			if ((p[i].y > l.y) != (p[j].y > l.y) && l.x < (p[j].x - p[i].x) * (l.y - p[i].y) / (p[j].y - p[i].y) + p[i].x) inside = !inside;
		return inside;
	}
}

public class Rigidbody : Component
{
	public Vector3 velocity;
	public bool isKinematic, useGravity = true;
	public Vector3 position { get => transform.position; set => transform.position = value; }
	public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
}

public static class Physics
{
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	public const int DefaultRaycastLayers = -5;
	static HashSet<(Collider, Collider)> inside = new();
	internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); inside.Clear(); }
	static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

	/// <summary>
	/// Only enabled BoxColliders are tested in this stub, so sphere, capsule and other colliders
	/// are never hit, unlike Unity, which raycasts against every collider type.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
	{
		hitInfo = default; bool any = false; float best = maxDistance;
		foreach (BoxCollider b in Host.FindAll(typeof(BoxCollider)))
		{
			if (!b.enabled || (layerMask & (1 << b.gameObject.layer)) == 0) continue;
			Bounds bb = b.bounds; Vector3 lo = bb.min, hi = bb.max;
			float tn = float.NegativeInfinity, tf = float.PositiveInfinity; int axis = -1; bool miss = false;
			for (int i = 0; i < 3 && !miss; i++)
			{
				float o = At(ray.origin, i), d = At(ray.direction, i), l = At(lo, i), h = At(hi, i);
				if (Mathf.Abs(d) < 1e-8f) { miss = o < l || o > h; continue; }
				float t1 = (l - o) / d, t2 = (h - o) / d;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tn) { tn = t1; axis = i; }
				tf = Mathf.Min(tf, t2);
			}
			if (miss || axis < 0 || tn > tf || tn < 0 || tn > best) continue;
			float s = -Mathf.Sign(At(ray.direction, axis));
			best = tn; any = true;
			hitInfo = new RaycastHit { point = ray.GetPoint(tn), distance = tn, collider = b, normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0) };
		}
		return any;
	}

	static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;
	static void Fire((Collider t, Collider o) p, string m)
	{
		p.t.gameObject.SendMessage(m, p.o, SendMessageOptions.DontRequireReceiver);
		p.o.gameObject.SendMessage(m, p.t, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Trigger events here come only from trigger SphereColliders and need no Rigidbody on either
	/// side, unlike Unity, which needs a Rigidbody on one of the pair and also sends OnTriggerStay.
	/// </summary>
	internal static void Step(float dt)
	{
		foreach (Rigidbody r in Host.FindAll(typeof(Rigidbody)))
			if (!r.isKinematic) { r.position += r.velocity * dt; if (r.useGravity) r.velocity += gravity * dt; }
		var cols = Host.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
		var now = new HashSet<(Collider, Collider)>();
		foreach (var t in cols.OfType<SphereCollider>().Where(s => s.isTrigger))
		{
			Vector3 c = t.transform.TransformPoint(t.center); float r = t.radius * Collider.Max(t.transform.lossyScale);
			foreach (var o in cols)
			{
				if (o.gameObject == t.gameObject || o is SphereCollider ts && ts.isTrigger && o.id < t.id) continue;
				float extra = (o is SphereCollider os ? os.radius : o is CharacterController cc ? cc.radius : 0) * Collider.Max(o.transform.lossyScale);
				if ((o.transform.position - c).magnitude <= r + extra) now.Add((t, o));
			}
		}
		foreach (var p in now) if (!inside.Contains(p)) Fire(p, "OnTriggerEnter");
		foreach (var p in inside) if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) Fire(p, "OnTriggerExit");
		inside = now;
	}
}
