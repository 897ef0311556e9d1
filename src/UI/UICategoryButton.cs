using UnityEngine;

/// <summary>
/// One cookbook category card: the choose button when unlocked, the disabled one when locked, an
/// icon for each, a title and a description.
/// </summary>
public class UICategoryButton : MonoBehaviour
{
	public UIButton button;
	public UIButton disabledButton;
	public SpriteRenderer icon;
	public SpriteRenderer iconGh;
	public UITextField title;
	public UITextField description;

	public void SetIcon(Sprite sprite)
	{
		icon.sprite = sprite;
	}

	public void SetIconGh(Sprite sprite)
	{
		iconGh.sprite = sprite;
	}

	public void SetState(bool unlocked, string titleKey, string descKey)
	{
		button.gameObject.SetActive(unlocked);
		disabledButton.gameObject.SetActive(!unlocked);
		title.text = GetText(titleKey);
		description.text = GetText(descKey);
	}

	// An empty key is an empty text.
	static string GetText(string key)
	{
		return string.IsNullOrEmpty(key) ? string.Empty : StrawberryDataLoader.Instance.GetLocaleString(key);
	}
}
