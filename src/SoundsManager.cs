/*
 * Creates two audio sources on its own object, a looping one for music and one for effects, and
 * ramps the music volume when a fade is asked for. PlayMusic cancels any running fade and restores
 * full volume; FadeMusic starts from the current volume and Update advances it each frame.
 */
using UnityEngine;

/// <summary>
/// Plays the music, one clip at a time with volume fades, and the sound effects.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Managers/SoundsManager")]
public class SoundsManager : Manager<SoundsManager>
{
	protected AudioSource musicSource;
	protected AudioSource sfxSource;
	/// <summary>
	/// fadeTime at -1 means no fade runs, so Update does nothing until FadeMusic sets it to 0.
	/// </summary>
	protected float fadeFrom, fadeTo, fadeDuration, fadeTime = -1;

	/// <summary>
	/// The music clip playing now, or null.
	/// </summary>
	public AudioClip musicClip { get { return musicSource.isPlaying ? musicSource.clip : null; } }

	void Awake()
	{
		base.Awake();
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		sfxSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayMusic(AudioClip clip)
	{
		fadeTime = -1;
		musicSource.clip = clip;
		musicSource.volume = 1.0f;
		musicSource.Play();
	}

	public void StopMusic(AudioClip clip)
	{
		// Only the clip loaded now is stopped, so a caller can't stop another caller's music.
		if (musicSource.clip == clip)
		{
			musicSource.Stop();
		}
	}

	public void FadeMusic(float volume, float seconds)
	{
		fadeFrom = musicSource.volume;
		fadeTo = volume;
		fadeDuration = seconds;
		fadeTime = 0;
	}

	public void PlaySound(AudioClip clip)
	{
		sfxSource.clip = clip;
		sfxSource.Play();
	}

	public void PlaySource(AudioSource source)
	{
		source.Play();
	}

	public void StopSource(AudioSource source)
	{
		source.Stop();
	}

	void Update()
	{
		if (fadeTime < 0)
		{
			return;
		}
		// Uses Unity's frame time, not the master game clock, so pausing the game doesn't hold a
		// fade.
		fadeTime += Time.deltaTime;
		// Lerp clamps its fraction: fading 1 to 0 over 2 seconds gives 0.5 after 1 second and
		// exactly 0 at the end.
		musicSource.volume = Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration);
		if (fadeTime >= fadeDuration)
		{
			fadeTime = -1;
		}
	}
}
