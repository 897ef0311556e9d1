/*
 * Implemented by PackItem to report whether it gives coins, fruit or an unlock.
 */
namespace StrawberryShortcake.Shop
{
	public interface IShopItem
	{
		ItemType type { get; }
	}
}
