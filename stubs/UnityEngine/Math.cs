// Part of the UnityEngine engine stand-in: vectors, quaternion, colour, rect, bounds, Mathf, Random.
using System;
#pragma warning disable CS0660, CS0661
namespace UnityEngine;

[Serializable]
public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => new(0, 0);
	public static Vector2 one => new(1, 1);
	public static Vector2 up => new(0, 1);
	public static Vector2 right => new(1, 0);
	public float sqrMagnitude => x * x + y * y;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector2 normalized => ((Vector3)this).normalized;
	public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator *(float d, Vector2 a) => a * d;
	public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public override string ToString() => $"({x:F1}, {y:F1})";
}

[Serializable]
public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 down => new(0, -1, 0);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 back => new(0, 0, -1);
	public static Vector3 right => new(1, 0, 0);
	public static Vector3 left => new(-1, 0, 0);
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	/// <summary>
	/// A zero-length argument gives 90 degrees here, because normalized turns it into zero and
	/// Acos(0) is 90; Unity returns 0 for that case.
	/// </summary>
	public static float Angle(Vector3 a, Vector3 b) => Mathf.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static Vector3 ClampMagnitude(Vector3 v, float max) => v.sqrMagnitude > max * max ? v.normalized * max : v;
	public static Vector3 MoveTowards(Vector3 a, Vector3 b, float maxDelta) { Vector3 d = b - a; float m = d.magnitude; return m <= maxDelta || m < 1e-6f ? b : a + d / m * maxDelta; }
	public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadians, float maxMagnitude)
	{
		float cm = current.magnitude, tm = target.magnitude;
		if (cm < 1e-6f || tm < 1e-6f) return MoveTowards(current, target, maxMagnitude);
		Vector3 a = current / cm, b = target / tm, axis = Cross(a, b);
		float mag = Mathf.MoveTowards(cm, tm, maxMagnitude);
		if (Angle(a, b) * Mathf.Deg2Rad <= maxRadians) return b * mag;
		if (axis.sqrMagnitude < 1e-10f) axis = Cross(a, Mathf.Abs(a.x) < 0.9f ? right : up);
		return Quaternion.AngleAxis(maxRadians * Mathf.Rad2Deg, axis) * a * mag;
	}
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime, float maxSpeed = Mathf.Infinity, float deltaTime = -1)
	{
		if (deltaTime < 0) deltaTime = Time.deltaTime;
		float o = 2f / Mathf.Max(0.0001f, smoothTime), x = o * deltaTime, e = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		Vector3 change = ClampMagnitude(current - target, maxSpeed / o * 2), tmp = (velocity + change * o) * deltaTime;
		velocity = (velocity - tmp * o) * e;
		Vector3 r = current - change + (change + tmp) * e;
		if (Dot(target - current, r - target) > 0) { r = target; velocity = zero; }
		return r;
	}
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

[Serializable]
public struct Vector4
{
	public float x, y, z, w;
	public Vector4(float x, float y, float z = 0, float w = 0) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Vector4 zero => new(0, 0);
	public static implicit operator Vector4(Vector3 v) => new(v.x, v.y, v.z, 0);
	public static implicit operator Vector3(Vector4 v) => new(v.x, v.y, v.z);
	public static implicit operator Vector4(Vector2 v) => new(v.x, v.y, 0, 0);
	public static implicit operator Vector2(Vector4 v) => new(v.x, v.y);
}

[Serializable]
public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new(0, 0, 0, 1);
	public static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		axis = axis.normalized; float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
		return new(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	static float Deg(float r) => Mathf.Repeat(r * Mathf.Rad2Deg, 360);
	public Vector3 eulerAngles
	{
		get
		{
			float sx = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
			if (Mathf.Abs(sx) > 0.99999f) return new(Deg(Mathf.Asin(sx)), Deg(Mathf.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z))), 0);
			return new(Deg(Mathf.Asin(sx)), Deg(Mathf.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), Deg(Mathf.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
		}
		set => this = Euler(value);
	}
	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards = default)
	{
		Vector3 f = forward.normalized, r = Vector3.Cross(upwards == Vector3.zero ? Vector3.up : upwards, f);
		// A zero forward vector returns identity silently here, whereas Unity also logs that the
		// look rotation viewing vector is zero.
		if (f == Vector3.zero) return identity;
		if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Mathf.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
		r = r.normalized; Vector3 u = Vector3.Cross(f, r);
		float t = r.x + u.y + f.z, s;
		if (t > 0) { s = Mathf.Sqrt(t + 1) * 2; return new((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
		if (r.x > u.y && r.x > f.z) { s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2; return new(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
		if (u.y > f.z) { s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2; return new((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
		s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2; return new((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
	}
	public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
	public static float Angle(Quaternion a, Quaternion b) { float d = Mathf.Abs(Dot(a, b)); return d > 1 - 1e-6f ? 0 : Mathf.Acos(d) * 2 * Mathf.Rad2Deg; }
	public void ToAngleAxis(out float angle, out Vector3 axis)
	{
		float c = Mathf.Clamp(w, -1, 1), s = Mathf.Sqrt(1 - c * c);
		angle = 2 * Mathf.Acos(c) * Mathf.Rad2Deg;
		axis = s < 1e-5f ? Vector3.right : new(x / s, y / s, z / s);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		var u = new Vector3(q.x, q.y, q.z); Vector3 t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
	public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
}

[Serializable]
public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new(1, 1, 1);
	public static Color clear => new(0, 0, 0, 0);
	public static Color red => new(1, 0, 0);
	public static Color blue => new(0, 0, 1);
	public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
	public static Color operator *(Color c, float d) => new(c.r * d, c.g * d, c.b * d, c.a * d);
	public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

[Serializable]
public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public Vector2 center => new(x + width / 2, y + height / 2);
	public Vector2 size => new(width, height);
}

[Serializable]
public struct Bounds
{
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	public Vector3 extents => size / 2;
	public Vector3 min => center - extents;
	public Vector3 max => center + extents;
}

public struct Ray
{
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct RaycastHit
{
	public Vector3 point, normal;
	public float distance;
	public Collider collider;
	/// <summary>
	/// This is always the hit collider's own transform here, whereas Unity gives the transform of
	/// the attached Rigidbody when the collider has one.
	/// </summary>
	public Transform transform => collider ? collider.transform : null;
}

[Serializable]
public struct LayerMask
{
	public int value;
	public static implicit operator int(LayerMask m) => m.value;
	public static implicit operator LayerMask(int v) => new() { value = v };
}

public static class Mathf
{
	public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity, Epsilon = float.Epsilon;
	public static float Sin(float f) => MathF.Sin(f);
	public static float Cos(float f) => MathF.Cos(f);
	public static float Asin(float f) => MathF.Asin(f);
	public static float Acos(float f) => MathF.Acos(f);
	public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	public static float Sqrt(float f) => MathF.Sqrt(f);
	public static float Pow(float f, float p) => MathF.Pow(f, p);
	public static float Abs(float f) => Math.Abs(f);
	public static int Abs(int f) => Math.Abs(f);
	public static float Min(float a, float b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static int Min(int a, int b) => a < b ? a : b;
	public static int Max(int a, int b) => a > b ? a : b;
	public static float Sign(float f) => f >= 0 ? 1 : -1;
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float Floor(float f) => MathF.Floor(f);
	public static float Round(float f) => MathF.Round(f);
	public static int RoundToInt(float f) => (int)MathF.Round(f);
	public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
	public static float MoveTowards(float a, float b, float maxDelta) => Abs(b - a) <= maxDelta ? b : a + Sign(b - a) * maxDelta;
}

public static class Random
{
	static System.Random r = new();
	/// <summary>
	/// NextDouble never returns 1, so this value lies in [0, 1), whereas Unity documents
	/// Random.value as including both 0 and 1.
	/// </summary>
	public static float value => (float)r.NextDouble();
	public static float Range(float min, float max) => min + (max - min) * value;
	public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
}
