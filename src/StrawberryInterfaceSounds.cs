/*
 * Hands the menu clips to the SoundsManager singleton: the offgame music uses the looping music
 * source, the others the single effects source, where each new sound cuts off the last.
 */
using UnityEngine;

/// <summary>
/// The menus' music and sounds.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Sounds/StrawberryInterfaceSounds")]
public class StrawberryInterfaceSounds : MonoBehaviour
{
	public AudioClip offgameMusic;
	public AudioClip click;
	public AudioClip goodAction;
	public AudioClip badAction;
	public AudioClip magicBox;
	public AudioClip recipeBranches;

	public void PlayOffgameMusic()
	{
		SoundsManager.Instance.PlayMusic(offgameMusic);
	}

	public void StopOffgameMusic()
	{
		// Leaves run music playing if it replaced the offgame clip.
		SoundsManager.Instance.StopMusic(offgameMusic);
	}

	public void PlayClick()
	{
		SoundsManager.Instance.PlaySound(click);
	}

	public void PlayGoodAction()
	{
		SoundsManager.Instance.PlaySound(goodAction);
	}

	public void PlayBadAction()
	{
		SoundsManager.Instance.PlaySound(badAction);
	}

	public void PlayMagicBox()
	{
		SoundsManager.Instance.PlaySound(magicBox);
	}

	public void PlayRecipeBranches()
	{
		SoundsManager.Instance.PlaySound(recipeBranches);
	}
}
