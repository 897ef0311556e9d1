/*
 * Builds boost cards from the shop prefab under the active page, buys levels by tapping each
 * card's buy button, and checks the card's icon, texts, hearts, price and button state after each
 * purchase. The coin total, the boost level and the analytics event list are read from the game's
 * singletons. Every card made goes into one shared list that is passed to each card's
 * initialisation, which is how a purchase on one card shows up on the others.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoostCardTests : SceneTest
{
	/// <summary>
	/// Shared by all cards of one test and handed to each InitBoostUI, so a purchase on one card
	/// also refreshes the others, as the assertions on the second card check.
	/// </summary>
	List<UIBoostObject> cards = new List<UIBoostObject>();

	// A card as the page that lists boosts makes it, under the active page.
	Transform Card(float y)
	{
		GameObject go = (GameObject)Object.Instantiate(Scene.BoostCardPrefab);
		go.transform.parent = UIManager.Instance.ActivePage.transform;
		go.transform.localPosition = new Vector3(0, y, 0);
		UIBoostObject card = go.GetComponent<UIBoostObject>();
		cards.Add(card);
		card.InitBoostUI(StrawberryBoostsManager.Instance.boosts[0], cards);
		return go.transform;
	}

	/// <summary>
	/// Reads the text of the UITextField found at the given path below the card.
	/// </summary>
	static string Text(Transform t, string path) { return t.FindChild(path).GetComponent<UITextField>().text; }

	/// <summary>
	/// Uses activeSelf, so a heart counts as on even if a parent of it is hidden.
	/// </summary>
	static bool On(Transform t, string path) { return t.FindChild(path).gameObject.activeSelf; }

	static void Buy(Transform t) { Program.Tap(t.FindChild("ShopPopupButton").gameObject); }

	[Fact]
	public void BuyingALevelTakesTheCoinsOrAsksForMore()
	{
		// Worked case: 150 coins pay the first upgrade at 100, which leaves 50, and the next price
		// of 250 is more than 50, so the second tap must fail.
		StrawberryPersistentData.Instance.SetTotalCoins(150);
		Run("send UIRoot GoToPage InAppPage");
		Transform card = Card(0), other = Card(-2.5f);
		List<string> events = StrawberryOmniataManager.Instance.events;
		Assert.Equal("boost_WateringCan", card.FindChild("BoostIcon").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Watering Can", Text(card, "BoostTexts/BoostName"));
		Assert.Equal("Spring flowers give more coins", Text(card, "BoostTexts/BoostDescription"));
		Assert.True(On(card, "HeartsBar/Heart1/on") && On(card, "HeartsBar/Heart2/off") && !On(card, "HeartsBar/Heart2/on"));
		Assert.Equal("100", Text(card, "ShopPopupButton/PriceText"));
		Assert.True(On(card, "ShopPopupButton/NormalIcon") && !On(card, "ShopPopupButton/DisabledIcon"));

		Buy(card);
		Assert.Contains(Find<SoundsManager>("Game").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "click");
		Assert.Equal(50, StrawberryPersistentData.Instance.GetTotalCoins());
		Assert.Equal("50", Find<UITextField>("UIRoot/InAppPage/TopRightAnchor/CoinsElements/tfCoins").text);
		Assert.Equal(2, StrawberryBoostsManager.Instance.boosts[0].GetLevel());
		Assert.True(On(other, "HeartsBar/Heart2/on") && On(other, "HeartsBar/Heart3/off"));
		Assert.Equal("250", Text(other, "ShopPopupButton/PriceText"));
		Assert.Equal("virtual_purchase Watering Can_2 Coins 100 ", events[events.Count - 1]);
		Assert.Null(UIManager.Instance.FrontPopup);

		// Saving the event count shows that the failed purchase logs no new analytics event.
		int count = events.Count;
		Buy(card);
		// The failed purchase opens the not-enough-coins popup and leaves coins, level and price
		// unchanged.
		Assert.Equal("NotEnoughCoinsPopup", UIManager.Instance.FrontPopup.name);
		Assert.Equal(50, StrawberryPersistentData.Instance.GetTotalCoins());
		Assert.Equal(2, StrawberryBoostsManager.Instance.boosts[0].GetLevel());
		Assert.Equal("250", Text(card, "ShopPopupButton/PriceText"));
		Assert.Equal(count, events.Count);
	}

	[Fact]
	public void TheLastLevelDisablesTheCard()
	{
		// 1850 coins are exactly the four upgrades from level 1 to level 5 (the boost test spends
		// 1900 and keeps 50), so the fifth tap hits a disabled button and must open no popup.
		StrawberryPersistentData.Instance.SetTotalCoins(1850);
		Transform card = Card(-3.5f);
		for (int i = 0; i < 5; i++)
		{
			Buy(card);
		}
		Assert.Equal(0, StrawberryPersistentData.Instance.GetTotalCoins());
		Assert.True(On(card, "HeartsBar/Heart5/on"));
		Assert.Equal("---", Text(card, "ShopPopupButton/PriceText"));
		Assert.Equal(UIButton.StateType.Disabled, card.FindChild("ShopPopupButton").GetComponent<UIButton>().State);
		Assert.True(On(card, "ShopPopupButton/DisabledIcon") && !On(card, "ShopPopupButton/NormalIcon"));
		Assert.Null(UIManager.Instance.FrontPopup);
	}
}
