using StrawberryShortcake.Shop;

/// <summary>
/// The player's coins, fruits and unlocked fruits, kept in the saved preferences.
/// </summary>
public class StrawberryPersistentData
{
	private static StrawberryPersistentData instance = new StrawberryPersistentData();

	public static StrawberryPersistentData Instance { get { return instance; } }

	public int GetTotalCoins()
	{
		return EncryptedPlayerPrefs.GetInt("coins", 0);
	}

	public void SetTotalCoins(int coins)
	{
		EncryptedPlayerPrefs.SetInt("coins", coins);
	}

	public int GetFruitQuantity(FruitType type)
	{
		return EncryptedPlayerPrefs.GetInt("fruit_" + (int)type, 0);
	}

	public void SetFruitQuantity(FruitType type, int quantity)
	{
		EncryptedPlayerPrefs.SetInt("fruit_" + (int)type, quantity);
	}

	/// <summary>
	/// Strawberry is always unlocked; the others by a fruit-unlock item.
	/// </summary>
	public bool IsFruitUnlocked(FruitType type)
	{
		return FruitType.Strawberry == type || EncryptedPlayerPrefs.GetInt("unlocked_" + (int)type, 0) == 1;
	}

	public void UnlockFruit(FruitType type)
	{
		EncryptedPlayerPrefs.SetInt("unlocked_" + (int)type, 1);
	}
}
