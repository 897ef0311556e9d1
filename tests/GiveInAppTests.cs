/*
 * Packs are delivered through the GiveInApp command, and the tests check the coin total, the
 * unlocked fruit count, purchase events recorded as id plus price, the revenue list, and the page
 * or popup the delivery refreshes. A restart through Start shows which unlocks are kept in the
 * preferences.
 */
using UnityEngine;
using Xunit;

public class GiveInAppTests : SceneTest
{
	static int Coins { get { return StrawberryPersistentData.Instance.GetTotalCoins(); } }

	static int Fruits { get { return StrawberryShopItemsManager.Instance.GetUnlockedFruitsNumber(); } }

	static int Count(string ev) { return StrawberryOmniataManager.Instance.events.FindAll(e => e == ev).Count; }

	[Fact]
	public void PacksAreGivenAndTracked()
	{
		// Two coins_pack deliveries make 1000 coins, so each is expected to add 500 and record its
		// own purchase event.
		Run("send Game GiveInApp coins_pack", "send Game GiveInApp coins_pack");
		Assert.Equal(1000, Coins);
		Assert.Equal(2, Count("purchase coins_pack 0.99"));

		// With abtestGroup 1, giving unlock_friends twice is expected to add 1000 coins and raise
		// the fruit count to 4 only once, with one event. The revenue list then holds 0.99, 0.99
		// and 5.99 in the order they were given.
		StrawberryGame.Instance.abtestGroup = 1;
		Run("send Game GiveInApp unlock_friends", "send Game GiveInApp unlock_friends");
		Assert.Equal(2000, Coins);
		Assert.Equal(4, Fruits);
		Assert.Equal(1, Count("purchase unlock_friends 5.99"));
		Assert.Equal(new[] { 0.99f, 0.99f, 5.99f }, StrawberryAppsFlyerManager.Instance.inAppRevenues);

		// A direct call with false still adds 500 coins (2000 to 2500) but no revenue entry, and
		// an unknown id is expected to change neither coins nor revenues.
		StrawberryGame.Instance.GiveInApp("coins_pack", false);
		Run("send Game GiveInApp no_such_pack");
		Assert.Equal(2500, Coins);
		Assert.Equal(3, StrawberryAppsFlyerManager.Instance.inAppRevenues.Count);
	}

	[Fact]
	public void TheShownPageIsRefreshed()
	{
		// While InAppPage is shown, the purchase is expected to update its coin field and disable
		// the bought button with a Bought child, without any popup.
		Run("send UIRoot GoToPage InAppPage", "send Game GiveInApp unlock_friends");
		Assert.Equal("1000", Find<UITextField>("UIRoot/InAppPage/TopRightAnchor/CoinsElements/tfCoins").text);
		Assert.Equal(UIButton.StateType.Disabled, Find<UIButton>("UIRoot/InAppPage/unlock_friends").State);
		Assert.NotNull(GameObject.Find("UIRoot/InAppPage/unlock_friends/Bought"));
		Assert.Null(GameObject.Find("UIRoot/InAppPage/coins_pack/Bought"));
		Assert.Null(UIManager.Instance.FrontPopup);

		Run("send UIRoot GoToPage ShopPage", "send Game GiveInApp coins_pack");
		Assert.Equal("1500", Find<UITextField>("UIRoot/ShopPage/TopRightAnchor/CoinsElements/tfCoins").text);
		Assert.Null(UIManager.Instance.FrontPopup);
		// On ShopPage a coin pack only updates the field, while a fruit unlock is expected to
		// bring UnlockedItemsPopup to the front.
		Run("send Game GiveInApp unlock_orange");
		Assert.Equal("UnlockedItemsPopup", UIManager.Instance.FrontPopup.name);
		Assert.NotNull(GameObject.Find("UIRoot/ShopPage/unlock_orange/Bought"));
	}

	[Fact]
	public void AFruitUnlockLastsAcrossARestart()
	{
		// After quit, Start rebuilds over the same preferences, and two unlocked fruits are
		// expected, so Category2 has a ChooseButton and Category3 does not.
		Run("send Game GiveInApp unlock_orange", "quit");
		Start();
		Assert.Equal(2, Fruits);
		Assert.NotNull(GameObject.Find("UIRoot/CookCategoriesPage/CategoriesScroller/Category2/ChooseButton"));
		Assert.Null(GameObject.Find("UIRoot/CookCategoriesPage/CategoriesScroller/Category3/ChooseButton"));
		// Giving an already kept unlock again after the restart is expected to record no purchase
		// event.
		Run("send Game GiveInApp unlock_orange");
		Assert.Equal(0, Count("purchase unlock_orange 1.99"));
	}
}
