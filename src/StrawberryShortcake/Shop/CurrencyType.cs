/*
 * Lists the currencies; Coins is the only value.
 */
namespace StrawberryShortcake.Shop
{
	public enum CurrencyType
	{
		Coins
	}
}
