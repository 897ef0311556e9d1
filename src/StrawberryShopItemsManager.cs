using UnityEngine;
using StrawberryShortcake.Shop;

/// <summary>
/// The shop's items (dresses, puppy skins), the fruit box the fruit shop shows, and the unlocked
/// fruits.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Managers/StrawberryShopItemsManager")]
public class StrawberryShopItemsManager : Manager<StrawberryShopItemsManager>
{
	public StrawberryShopItem[] shopItems;

	[System.NonSerialized]
	public int wantedFruitBoxesIndex;

	protected AsyncOperation unloadOperation;

	public bool TryGetShopItem(string id, out StrawberryShopItem item)
	{
		item = System.Array.Find(shopItems, delegate(StrawberryShopItem i) { return i.id == id; });
		return item != null;
	}

	/// <summary>
	/// Frees the assets of the items the shop showed; StartGame waits until it is done.
	/// </summary>
	public void UnloadAssets()
	{
		unloadOperation = Resources.UnloadUnusedAssets();
	}

	public bool IsUnloadingAssets()
	{
		return null != unloadOperation && !unloadOperation.isDone;
	}

	public void SetWantedFruitBoxesIndex(FruitType type)
	{
		wantedFruitBoxesIndex = (int)type;
	}

	public int GetUnlockedFruitsNumber()
	{
		int count = 0;
		foreach (FruitType type in System.Enum.GetValues(typeof(FruitType)))
		{
			if (StrawberryPersistentData.Instance.IsFruitUnlocked(type))
			{
				count++;
			}
		}
		return count;
	}
}
