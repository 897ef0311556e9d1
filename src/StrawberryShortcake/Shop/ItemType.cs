namespace StrawberryShortcake.Shop
{
	/// <summary>
	/// What a shop item gives: coins, fruits, or a fruit unlocked for good.
	/// </summary>
	public enum ItemType
	{
		Coins,
		Fruit,
		UnlockFruit
	}
}
