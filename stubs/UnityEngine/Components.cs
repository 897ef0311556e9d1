// Part of the UnityEngine engine stand-in: renderers, assets, audio, particles, legacy Animation, Camera.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;
public class Renderer : Component
{
	public bool enabled = true;
	Material[] mats = new Material[0];
	public int sortingOrder;
	public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }
}
public class MeshRenderer : Renderer { }
public class SpriteRenderer : Renderer
{
	public Sprite sprite;
	public Color color = Color.white;
}

public class Texture : Object { public int width, height; }
public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

public class Sprite : Object
{
	public Bounds bounds;
	public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
	{
		var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
		return new Sprite
		{
			name = texture ? texture.name : "",
			bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size)
		};
	}
}

public class Material : Object
{
	public Material(string name) { this.name = name; }
}

public class AudioClip : Object
{
	public float length { get; private set; }
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
		new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
}

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public float volume = 1;
	public bool loop, playOnAwake = true;
	[NonSerialized] bool playing;
	[NonSerialized] public float time;
	public bool isPlaying => playing;
	public void Play() { playing = true; time = 0; }
	public void Stop() { playing = false; time = 0; }
	internal override void Switched() { if (on && playOnAwake && clip) Play(); else if (!on) Stop(); }
	internal override void Tick(float dt)
	{
		if (!isPlaying) return;
		time += dt;
		if (!loop && clip && clip.length > 0 && time >= clip.length) Stop();
	}
}

public class ParticleSystem : Component
{
	public float playbackSpeed = 1;
	[NonSerialized] bool playing;
	public bool isPlaying => playing;
	public void Play(bool withChildren = true) => playing = true;
	public void Stop(bool withChildren = true) => playing = false;
	/// <summary>
	/// Clear does nothing here because no particles are simulated; in Unity it removes the live
	/// particles.
	/// </summary>
	public void Clear(bool withChildren = true) { }
}

public class AnimationClip : Object
{
	public float length;
}
[Serializable]
public class AnimationState
{
	public string name;
	public AnimationClip clip;
	public float time, speed = 1;
	public bool enabled;
	public float length => clip ? clip.length : 0;
	public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
}
public class Animation : Behaviour
{
	List<AnimationState> states = new();
	public AnimationClip clip;
	public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
	public void AddClip(AnimationClip clip, string newName)
	{
		states.RemoveAll(s => s.name == newName);
		states.Add(new AnimationState { name = newName, clip = clip });
		if (this.clip == null) this.clip = clip;
	}
	public bool isPlaying => states.Any(s => s.enabled);
	public bool Play() => clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name);
	public bool Play(string animation)
	{
		var st = this[animation];
		if (st == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
		foreach (var s in states) if (s != st) { s.enabled = false; s.time = 0; }
		if (st.time >= st.length) st.time = 0;
		return st.enabled = true;
	}
	public void Rewind() { foreach (var s in states) s.time = 0; }
	/// <summary>
	/// Sample does nothing here because no pose is animated; in Unity it puts the object in the
	/// clips' state at their current times.
	/// </summary>
	public void Sample() { }
	public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
	internal override void Tick(float dt)
	{
		foreach (var s in states.Where(s => s.enabled))
		{
			s.time += dt * s.speed;
			if (s.time >= s.length) { s.time = s.length; s.enabled = false; }
		}
	}
}

public class Camera : Behaviour
{
	public int cullingMask = -1;
	public bool orthographic = true;
	public float orthographicSize = 5;
	/// <summary>
	/// This always maps as an orthographic view and ignores the orthographic flag; Unity projects
	/// in perspective when orthographic is false.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		float h = Screen.height / 2f;
		return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / h * orthographicSize, (p.y - h) / h * orthographicSize, p.z));
	}
	public Vector3 WorldToScreenPoint(Vector3 p)
	{
		float h = Screen.height / 2f; Vector3 l = transform.InverseTransformPoint(p);
		return new Vector3(l.x / orthographicSize * h + Screen.width / 2f, l.y / orthographicSize * h + h, l.z);
	}
}
