/*
 * Keeps UI art lookups in one manager: fruit sprites, colours and character icons by fruit type,
 * and boost icons by boost type. Each lookup is a linear scan of an inspector-filled array. It
 * also carries wantedShopPage, which other screens set before opening the shop.
 */
using UnityEngine;
using StrawberryShortcake.Shop;

public class UIDatas : Manager<UIDatas>
{
	#region UI Datas

		// TABS
		[System.NonSerialized]
		public UIShopPage.ShopType			wantedShopPage;

		// FRUITS

		[System.Serializable]
		public class		UIFruitDatas
		{
			public FruitType			type;
			public Sprite				fruitSprite;
			public Color				fruitColor;
			public Sprite				characterIcon;
		}

		public UIFruitDatas[]			allIngredients;

		/// <summary>
		/// The first entry with a matching type wins; a missing type gives null here, and
		/// Color.clear in GetFruitColor.
		/// </summary>
		public Sprite GetFruitSprite (FruitType t)
		{
			for (int i=0 ; i<allIngredients.Length; i++)
			{
				if (allIngredients[i].type == t) return allIngredients[i].fruitSprite;
			}

			return null;
		}

		public Sprite GetCharSpriteIcon (FruitType t)
		{
			for (int i=0 ; i<allIngredients.Length; i++)
			{
				if (allIngredients[i].type == t) return allIngredients[i].characterIcon;
			}

			return null;
		}

		public Color GetFruitColor (FruitType t)
		{
			for (int i=0 ; i<allIngredients.Length; i++)
			{
				if (allIngredients[i].type == t) return allIngredients[i].fruitColor;
			}

			return Color.clear;
		}

		// BOOSTS

		[System.Serializable]
		public class		UIBoostDatas
		{
			public StrawberryBonus.Type			type;
			public Sprite						boostIco;
		}

		public UIBoostDatas[]			allBoosts;

		public Sprite GetBoostSprite (StrawberryBonus.Type t)
		{
			for (int i=0 ; i<allBoosts.Length; i++)
			{
				if (allBoosts[i].type == t) return allBoosts[i].boostIco;
			}

			return null;
		}

		#endregion

	// UNITY METHODS

	void Awake ()
	{
		// The Manager base setup runs before the default tab is set.
		base.Awake();
		// Not serialized, so it starts as Dress on every Awake.
		wantedShopPage = UIShopPage.ShopType.Dress;
	}
}
