namespace StrawberryShortcake.Shop
{
	/// <summary>
	/// One thing a pack gives: count coins, count of a fruit, or a fruit unlocked.
	/// </summary>
	[System.Serializable]
	public class PackItem : IShopItem
	{
		public ItemType type { get; set; }
		public FruitType fruit { get; set; }
		public int count { get; set; }
	}
}
