/*
 * Hands its run music clip to the SoundsManager singleton; stopping works only while that clip is
 * loaded, and fades act on whatever music is playing.
 */
using UnityEngine;

/// <summary>
/// The music of a run.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Sounds/StrawberryIngameSounds")]
public class StrawberryIngameSounds : MonoBehaviour
{
	public AudioClip ingameMusic;

	public void PlayIngameMusic()
	{
		SoundsManager.Instance.PlayMusic(ingameMusic);
	}

	public void StopIngameMusic()
	{
		SoundsManager.Instance.StopMusic(ingameMusic);
	}

	public void FadeIngameMusic(float volume, float seconds)
	{
		SoundsManager.Instance.FadeMusic(volume, seconds);
	}
}
