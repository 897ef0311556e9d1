namespace StrawberryShortcake.Shop
{
	/// <summary>
	/// An in-app product: its price for each A/B test group and the items it gives.
	/// </summary>
	[System.Serializable]
	public class Pack
	{
		public string id { get; set; }
		public bool consumable { get; set; }
		public float[] prices { get; set; }
		public PackItem[] items { get; set; }

		/// <summary>
		/// A bought non-consumable pack stays owned in the saved preferences.
		/// </summary>
		public bool owned
		{
			get { return EncryptedPlayerPrefs.GetInt("owned_" + id, 0) == 1; }
			set { EncryptedPlayerPrefs.SetInt("owned_" + id, value ? 1 : 0); }
		}

		public float GetABTestPrice(int group)
		{
			return prices[UnityEngine.Mathf.Clamp(group, 0, prices.Length - 1)];
		}

		public void GiveToPlayer()
		{
			StrawberryPersistentData data = StrawberryPersistentData.Instance;
			foreach (PackItem item in items)
			{
				switch (item.type)
				{
				case ItemType.Coins:
					data.SetTotalCoins(data.GetTotalCoins() + item.count);
					break;
				case ItemType.Fruit:
					data.SetFruitQuantity(item.fruit, data.GetFruitQuantity(item.fruit) + item.count);
					break;
				case ItemType.UnlockFruit:
					data.UnlockFruit(item.fruit);
					break;
				}
			}
		}
	}
}
