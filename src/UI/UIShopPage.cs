using UnityEngine;
using StrawberryShortcake.Shop;

/// <summary>
/// The shop page with its dress and fruit tabs; its in-app buttons and coins work as on the in-app
/// page.
/// </summary>
public class UIShopPage : MonoBehaviour
{
	public enum ShopType
	{
		Dress,
		Fruit
	}

	/// <summary>
	/// The fruit the player came to buy, set by the cookbook's fruit buttons.
	/// </summary>
	[System.NonSerialized]
	public FruitType wantedFruitType;

	public UITextField tfCoins;
	public UIButton[] inappButtons;

	void OnShow(UIPage page)
	{
		UpdateBuyInapp();
	}

	/// <summary>
	/// The items the shop showed are unloaded when it closes.
	/// </summary>
	void OnHide(UIPage page)
	{
		StrawberryShopItemsManager.Instance.UnloadAssets();
	}

	public void UpdateBuyInapp()
	{
		UIInAppPage.ShowInappButtons(inappButtons);
		UIInAppPage.ShowCoins(tfCoins);
	}
}
