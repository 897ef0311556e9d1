// Part of the UnityEngine engine stand-in: Transform (local TRS, hierarchy, world conversions).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;
public class Transform : Component, IEnumerable
{
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform p;
	internal List<Transform> kids = new();
	static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
	public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
	/// <summary>
	/// This stub multiplies scales axis by axis and ignores parent rotations, unlike Unity, whose
	/// lossyScale takes rotated parents into account.
	/// </summary>
	public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	public Vector3 right => rotation * Vector3.right;
	public Vector3 up => rotation * Vector3.up;
	public Transform parent { get => p; set => SetParent(value); }
	public void SetParent(Transform parent, bool worldPositionStays = true)
	{
		if (parent == p) return;
		for (var t = parent; t != null; t = t.p) if (t == this) { Debug.LogError("Cannot parent a transform under itself"); return; }
		bool was = go.activeInHierarchy; Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
		p?.kids.Remove(this); p = parent; parent?.kids.Add(this);
		if (worldPositionStays) { position = wp; rotation = wr; ls = Div(ws, parent == null ? Vector3.one : parent.lossyScale); }
		Host.ActiveChanged(go, was);
	}
	public Transform root => p == null ? this : p.root;
	public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
	public Transform Find(string name)
	{
		Transform t = this;
		foreach (var n in name.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == n)) == null) return null;
		return t;
	}
	public Transform FindChild(string name) => Find(name);
	public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.TransformPoint(v); }
	public Vector3 InverseTransformPoint(Vector3 v) { if (p != null) v = p.InverseTransformPoint(v); return Div(Quaternion.Inverse(lr) * (v - lp), ls); }
	public void LookAt(Vector3 worldPosition, Vector3 worldUp = default)
	{
		Vector3 d = worldPosition - position;
		if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp == Vector3.zero ? Vector3.up : worldUp);
	}
	public void Rotate(Vector3 eulerAngles) => lr = lr * Quaternion.Euler(eulerAngles);
}
