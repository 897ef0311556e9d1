/*
 * Shows one boost entry in the shop: its icon, name, description, a five-heart level bar and a buy
 * button with the price. Awake caches the child parts, and InitBoostUI then stores the boost data
 * and the shared list of sibling entries and fills the UI. Releasing the buy button compares the
 * current price with the saved coin total. If the player can pay, it upgrades the boost through a
 * ref coin count, saves the new total, tells the active page to update coins and refreshes every
 * entry in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBoostObject : MonoBehaviour
{
	// == DATA

	StrawberryBoostsManager.BoostData	currentBoost;

	/// <summary>
	/// Shared list of all entries on the page, this one included; each is refreshed after a
	/// purchase.
	/// </summary>
	List<UIBoostObject>					boostsObjects;

	// HEARTS
	Transform[]		hearts = new Transform[5];

	// ICONS
	SpriteRenderer	boostIconRndr;

	// BUTTONS
	UIButton		buyButton;

	// TEXTS
	UITextField		boostName,
					boostDescription,
					boostCost;

	// == METHODS

	void Awake ()
	{
		// FETCH COMPONENTS
		boostDescription = transform.FindChild("BoostTexts/BoostDescription").GetComponent<UITextField>();
		boostName = transform.FindChild("BoostTexts/BoostName").GetComponent<UITextField>();
		
		for (int i=0 ; i<hearts.Length ; i++)
		{
			hearts[i] = transform.FindChild("HeartsBar/Heart"+(i+1));
		}

		buyButton = transform.FindChild("ShopPopupButton").GetComponent<UIButton>();

		// BUTTON COST TEXT
		boostCost = buyButton.transform.FindChild("PriceText").GetComponent<UITextField>();
	}

	void OnDestroy ()
	{
		currentBoost = null;
		boostsObjects = null;
	}

	protected void RefreshBoostUI ()
	{
		// SET ICON
		SetBoostIcon(currentBoost.type);
		
		// SET INFORMATIONS
		SetBoostLevel(currentBoost.GetLevel());
		// A price of zero is passed once the boost can no longer be upgraded, which SetBoostTexts
		// shows as "---".
		SetBoostTexts(currentBoost.GetName(), currentBoost.GetDescription(), currentBoost.IsUpgradable() ? currentBoost.GetCurrentPrice() : 0);

		// BLOCK BUTTON IF IT'S UPGRADABLE TO MAX
		if (!currentBoost.IsUpgradable())
		{
			buyButton.State = UIButton.StateType.Disabled;
		}
	}

	public void InitBoostUI (StrawberryBoostsManager.BoostData b, List<UIBoostObject> boostsList)
	{
		currentBoost = b;
		boostsObjects = boostsList;

		RefreshBoostUI();
	}

	// == TEXTS / ICONS

	public void SetBoostTexts (string name, string descr, int cost)
	{
		boostName.text			= name;
		boostDescription.text	= descr;
		// Zero marks the maxed-out case, so a dash placeholder replaces the number; a cost of 250
		// shows "250".
		boostCost.text			= cost == 0 ? "---" : cost.ToString();
	}

	public void SetBoostIcon (StrawberryBonus.Type t)
	{
		transform.FindChild("BoostIcon").GetComponent<SpriteRenderer>().sprite = Manager<UIDatas>.Get().GetBoostSprite(t);
	}

	public void SetBoostLevel (int level)
	{
		for (int i=0 ; i<hearts.Length ; i++)
		{
			// Hearts below the level are lit and the rest are off, so level 2 lights Heart1 and
			// Heart2 and leaves three off; any level of five or more lights all five.
			hearts[i].FindChild("off").gameObject.SetActive(i >= level);
			hearts[i].FindChild("on").gameObject.SetActive(i < level);
		}
	}

	// == Signals

	void Signal_OnBuyBoostRelease (UIButton button)
	{
		Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
		// CONTROL IF YOU CAN AFFORD THE UPGRADE COST
		if (currentBoost.GetCurrentPrice() > StrawberryPersistentData.Instance.GetTotalCoins())
		{
			Manager<UIRoot>.Get().ShowNotEnoughCoinsPopup();
		}
		else
		{
			// The price is captured before Upgrade, which may change it, so tracking reports the
			// amount checked above.
			int cost = currentBoost.GetCurrentPrice();
			// UPDATE COINS COUNT
			int totalCoins = StrawberryPersistentData.Instance.GetTotalCoins();
			// Upgrade takes the coin total by ref and adjusts it, and the new value is then
			// written back to persistent data.
			currentBoost.Upgrade(ref totalCoins);
			StrawberryPersistentData.Instance.SetTotalCoins(totalCoins);
			// If the active page has no UpdateCoins receiver, the message is silently dropped.
			UIManager.Instance.ActivePage.SendMessage("UpdateCoins", SendMessageOptions.DontRequireReceiver);

			// REFRESH ALL BOOSTS UI
			foreach (UIBoostObject b in boostsObjects)
			{
				b.RefreshBoostUI();
			}

			// -> track omniata
			if (StrawberryOmniataManager.Instance != null)
			{
				// dopo aver aggiornateo le monete, track dell'evento
				StrawberryOmniataManager.Instance.TrackVirtualPurchase(currentBoost.GetName() + "_" + currentBoost.GetLevel(), StrawberryShortcake.Shop.CurrencyType.Coins, cost, string.Empty);			
			}
		}
	}
}
