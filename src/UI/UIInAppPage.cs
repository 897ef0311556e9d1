using UnityEngine;
using StrawberryShortcake.Shop;

/// <summary>
/// The in-app purchase page: the coins and one button per product, named by its product id. A
/// bought non-consumable pack shows its button disabled with its "Bought" child.
/// </summary>
public class UIInAppPage : MonoBehaviour
{
	public UITextField tfCoins;
	public UIButton[] inappButtons;

	void OnShow(UIPage page)
	{
		UpdateCoins();
		UpdateInappButtons();
	}

	public void UpdateCoins()
	{
		ShowCoins(tfCoins);
	}

	public void UpdateInappButtons()
	{
		ShowInappButtons(inappButtons);
	}

	/// <summary>
	/// Shared with the shop page.
	/// </summary>
	public static void ShowCoins(UITextField textField)
	{
		textField.text = StrawberryPersistentData.Instance.GetTotalCoins().ToString();
	}

	public static void ShowInappButtons(UIButton[] buttons)
	{
		foreach (UIButton button in buttons)
		{
			Pack pack = StrawberryDataLoader.Instance.GetPack(button.name);
			bool bought = pack != null && !pack.consumable && pack.owned;
			button.State = bought ? UIButton.StateType.Disabled : UIButton.StateType.Normal;

			Transform boughtMark = button.transform.FindChild("Bought");
			if (boughtMark != null)
				boughtMark.gameObject.SetActive(bought);
		}
	}
}
