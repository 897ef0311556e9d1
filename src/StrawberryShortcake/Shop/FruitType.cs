namespace StrawberryShortcake.Shop
{
	/// <summary>
	/// The fruits recipes use; each one unlocked opens one more cookbook category.
	/// </summary>
	public enum FruitType
	{
		Strawberry,
		Orange,
		Blueberry,
		Lemon
	}
}
