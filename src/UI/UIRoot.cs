using UnityEngine;

/// <summary>
/// The interface's root: holds the interface sounds and opens the shared popups.
/// </summary>
public class UIRoot : Manager<UIRoot>
{
	public void ShowNotEnoughCoinsPopup()
	{
		UIManager.Instance.PushPopup("NotEnoughCoinsPopup");
	}

	public void ShowNotEnoughFruitsPopup()
	{
		UIManager.Instance.PushPopup("NotEnoughFruitsPopup");
	}

	public void ShowUnlockCharactersPopup()
	{
		UIManager.Instance.PushPopup("UnlockCharactersPopup");
	}

	public void ShowUnlockedItemsPopup()
	{
		UIManager.Instance.PushPopup("UnlockedItemsPopup");
	}
}
