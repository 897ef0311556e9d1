/*
 * Walks through the cook book with the Run command strings: choosing the cupcake category, tapping
 * the recipe scroller, dragging it, and going back or to the shop. The first tap on a boxed cake
 * opens its box and a later tap cooks it in the cook lab, using up fruits. The last sound played
 * is read from the second AudioSource on the Game object, and the page, popup and recipe state are
 * read from the UI and recipe managers.
 */
using StrawberryShortcake.Shop;
using UnityEngine;
using Xunit;

public class CookBookTests : SceneTest
{
	const string Cupcakes = "tap UIRoot/CookCategoriesPage/CategoriesScroller/Category1/ChooseButton";
	const string Card = "UIRoot/CookBookPage/RecipeScroller/RecipeCard(Clone)/";
	const string TapCake = "tap UIRoot/CookBookPage/RecipeScroller";

	/// <summary>
	/// Clip name of the second AudioSource on Game, or null when it has no clip.
	/// </summary>
	static string Sfx { get { return GameObject.Find("Game").GetComponents<AudioSource>()[1].clip?.name; } }

	static StrawberryRecipesManager Recipes { get { return StrawberryRecipesManager.Instance; } }

	/// <summary>
	/// The box belongs to the cake's grandparent, so it is found through two parent steps.
	/// </summary>
	static GameObject Box(string cake)
	{
		return GameObject.Find(cake).transform.parent.parent.FindChild("Box").gameObject;
	}

	[Fact]
	public void ADoableCakeIsCookedInTheCookLab()
	{
		// The first tap opens the cake's box, and after 1.5 s a second tap cooks it, which needs
		// the fruits that the pack gives.
		Run("send Game GiveInApp fruits_pack", Cupcakes, "wait 1", TapCake, "wait 1.5", TapCake);
		Assert.Equal("CookLabPage", UIManager.Instance.ActivePageName);
		Assert.Equal("good_action", Sfx);
		Assert.Equal("cupcake_berry", Recipes.GetCurrentRecipe().name);
		Assert.Equal(7, StrawberryPersistentData.Instance.GetFruitQuantity(FruitType.Strawberry));
		Assert.Equal(9, StrawberryPersistentData.Instance.GetFruitQuantity(FruitType.Blueberry));
	}

	[Fact]
	public void ABoxedCakeOpensWithInputsOffAndStaysOpen()
	{
		Run("send Game GiveInApp fruits_pack", Cupcakes, "wait 1", TapCake);
		Assert.Equal("magic_box", Sfx);
		// Inputs stay off while the box opens and come back after 1.5 s.
		Assert.True(UIManager.Instance.disableInputs);
		Run("wait 1.5");
		Assert.False(UIManager.Instance.disableInputs);
		Assert.False(Box("cupcake_berry").activeSelf);
		Run("tap UIRoot/CookBookPage/BackButton", Cupcakes, "wait 1");
		Assert.False(Box("cupcake_berry").activeSelf);
	}

	[Fact]
	public void ACakeWithoutTheFruitsAsksForThem()
	{
		Run(Cupcakes, "wait 1");
		Assert.Null(GameObject.Find(Card + "Cake/glow_cupcake"));
		// A fruit the player lacks is shown at half alpha.
		Assert.Equal(0.5f, Find<UITextField>(Card + "CakePopupElements/FruitElement1/FruitText").color.a);
		Run(TapCake);
		Assert.Equal("bad_action", Sfx);
		Assert.Equal("NotEnoughFruitsPopup", UIManager.Instance.FrontPopup.name);
		Assert.Equal("CookBookPage", UIManager.Instance.ActivePageName);
	}

	[Fact]
	public void BackUnloadsTheCakesButTheShopOnlyHidesThem()
	{
		Run(Cupcakes, "wait 1", "tap UIRoot/CookBookPage/ShopButton");
		Assert.True(Recipes.cakesLoaded);
		Run("send UIRoot GoBack");
		Assert.NotNull(GameObject.Find(Card));

		Run("tap UIRoot/CookBookPage/BackButton");
		Assert.False(Recipes.cakesLoaded);
		Run(Cupcakes);
		// Right after the category is chosen, the cakes are still loading and no card exists until
		// a second has passed.
		Assert.True(Recipes.IsLoading());
		Assert.Null(GameObject.Find(Card));
		Run("wait 1");
		Assert.NotNull(GameObject.Find(Card));
	}

	[Fact]
	public void ASingleFruitCardKeepsItsLayoutWhenFilledAgain()
	{
		Run(Cupcakes, "wait 1");
		// Picks a card whose second fruit element is hidden, that is a recipe with a single fruit.
		UICookBookRecipe card = System.Array.Find(Find<UIScroller>("UIRoot/CookBookPage/RecipeScroller").GetComponentsInChildren<UICookBookRecipe>(true),
			c => !c.transform.FindChild("CakePopupElements/FruitElement2").gameObject.activeSelf);
		Transform buttons = card.transform.FindChild("FruitButtons"), fruit = card.transform.FindChild("CakePopupElements/FruitElement1");
		card.FillIngredients();
		Vector3 buttonsAt = buttons.localPosition, fruitAt = fruit.localPosition;
		// Filling the card twice must not shift the buttons or the fruit again, so the layout step
		// is not cumulative.
		card.FillIngredients();
		Assert.Equal(buttonsAt, buttons.localPosition);
		Assert.Equal(fruitAt, fruit.localPosition);
	}

	[Fact]
	public void DraggingTheScrollerSnapsToTheNeighbouringRecipe()
	{
		Run(Cupcakes, "wait 0.2");
		Assert.True(UIManager.Instance.disableInputs);
		Run("wait 1");
		Assert.Equal("cupcake_berry", Recipes.GetCurrentRecipe().name);
		// Dragging 200 to the left snaps to the next recipe.
		Run("drag UIRoot/CookBookPage/RecipeScroller -200 0", "wait 1");
		Assert.Equal("cupcake_orange", Recipes.GetCurrentRecipe().name);
		Assert.Null(UIManager.Instance.FrontPopup);
	}
}
