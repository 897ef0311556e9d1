// Part of the UnityEngine engine stand-in: Time, Input, Screen, Application, Debug, PlayerPrefs, Shader, Gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace UnityEngine;
public static class Time
{
	public static float deltaTime, fixedDeltaTime = 0.02f, time;
	public static int frameCount;
}

public enum KeyCode
{
	None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
	Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
}
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public struct Touch
{
	public int fingerId; public Vector2 position, deltaPosition; public TouchPhase phase;
}

public static class Input
{
	internal static HashSet<KeyCode> pend = new(), down = new(), up = new();
	internal static Queue<(int kind, Vector2 pos)> q = new();
	static bool md, mh, mu; static Vector2 pos, delta; static TouchPhase ph;
	public static bool GetKeyDown(KeyCode key) => down.Contains(key) || key == KeyCode.Mouse0 && md;
	public static bool GetMouseButtonDown(int button) => button == 0 && md;
	/// <summary>
	/// Only button 0 is ever tracked, so the right and middle buttons always read as not held here,
	/// whereas Unity reports all three mouse buttons.
	/// </summary>
	public static bool GetMouseButton(int button) => button == 0 && mh;
	public static bool GetMouseButtonUp(int button) => button == 0 && mu;
	public static Vector3 mousePosition => pos;
	public static int touchCount => mh || mu ? 1 : 0;
	public static Touch GetTouch(int index) => new Touch { position = pos, deltaPosition = delta, phase = ph };
	public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
	internal static void Reset() { pend.Clear(); down.Clear(); up.Clear(); q.Clear(); md = mh = mu = false; pos = delta = Vector2.zero; }
	internal static void Latch()
	{
		up = down; down = pend; pend = new HashSet<KeyCode>();
		md = mu = false; delta = Vector2.zero;
		if (mh) ph = TouchPhase.Stationary;
		while (q.Count > 0)
		{
			var (k, p) = q.Peek();
			if (k == 0) { if (md || mu) break; md = mh = true; ph = TouchPhase.Began; pos = p; }
			else if (k == 1) { if (mu) break; delta += p - pos; pos = p; if (mh && !md) ph = TouchPhase.Moved; }
			else if (mh) { if (md) break; mh = false; mu = true; ph = TouchPhase.Ended; }
			q.Dequeue();
		}
	}
}

public static class Screen
{
	/// <summary>
	/// These sizes are fixed numbers that change only when assigned, unlike Unity, where
	/// Screen.width and Screen.height report the real display or window size.
	/// </summary>
	public static int width = 640, height = 960, sleepTimeout = SleepTimeout.SystemSetting;
}
public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

public static class Application
{
	public static bool isPlaying = true;
	public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => Host.Load(levelName);
}

public static class Resources
{
	// Nothing to free without assets: done on the next frame.
	public static AsyncOperation UnloadUnusedAssets() => Host.Load(null);
}

public static class Debug
{
	public static void Log(object message, Object context = null) => Console.Out.WriteLine(message);
	public static void LogWarning(object message, Object context = null) => Console.Out.WriteLine("Warning: " + message);
	public static void LogError(object message, Object context = null) => Console.Out.WriteLine("Error: " + message);
	public static void LogException(Exception exception, Object context = null) => Console.Out.WriteLine("Error: " + exception);
}

public static class Gizmos
{
	public static Color color = Color.white;
	/// <summary>
	/// Draws nothing in this stub, unlike Unity, which renders a sphere gizmo in the Scene view.
	/// </summary>
	public static void DrawSphere(Vector3 center, float radius) { }
}

public static class PlayerPrefs
{
	static Dictionary<string, int> d;
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	static string PathName => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string s && s != "" ? s : "playerprefs.prefs";
	internal static void Reload() => d = null;
	static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	static string Unesc(string s) => Regex.Replace(s, @"\\(.)", m => m.Value[1] switch { 't' => "\t", 'n' => "\n", 'r' => "\r", var c => c.ToString() });
	static Dictionary<string, int> D
	{
		get
		{
			if (d != null) return d;
			d = new();
			foreach (var l in File.Exists(PathName) ? File.ReadAllLines(PathName) : new string[0])
			{
				var p = l.Split('\t');
				if (p.Length == 2) d[Unesc(p[0])] = int.Parse(p[1], inv);
			}
			return d;
		}
	}
	public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) ? v : defaultValue;
	public static void SetInt(string key, int value) => D[key] = value;
	public static void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(PathName)));
		File.WriteAllLines(PathName, D.Select(kv => Esc(kv.Key) + "\t" + kv.Value.ToString(inv)));
	}
}

public class Shader : Object
{
	static Dictionary<string, Vector4> vecs = new();
	static Dictionary<string, float> floats = new();
	internal static void Reset() { vecs.Clear(); floats.Clear(); }
	public static void SetGlobalVector(string propertyName, Vector4 vec) => vecs[propertyName] = vec;
	public static Vector4 GetGlobalVector(string propertyName) => vecs.TryGetValue(propertyName, out var v) ? v : default;
	public static void SetGlobalFloat(string propertyName, float value) => floats[propertyName] = value;
	public static float GetGlobalFloat(string propertyName) => floats.TryGetValue(propertyName, out var v) ? v : 0;
	public static void WarmupAllShaders() { }
}
