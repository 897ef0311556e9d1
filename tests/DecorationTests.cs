/*
 * Takes decoration copies from the cook lab piles by dragging and checks where they end up, their
 * colour and sorting order, the piles' samples, confirming and undoing. The constructor cooks the
 * berry cupcake first, so every test starts in the cook lab.
 */
using System;
using UnityEngine;
using Xunit;

public class DecorationTests : SceneTest
{
	const string Pile = "UIRoot/CookLabPage/Pile";
	/// <summary>
	/// Drags from the first pile by 150 and 400 onto the cake.
	/// </summary>
	const string OnCake = "drag " + Pile + "1 150 400";

	public DecorationTests()
	{
		const string cake = "tap UIRoot/CookBookPage/RecipeScroller";
		Run("send Game GiveInApp fruits_pack", "tap UIRoot/CookCategoriesPage/CategoriesScroller/Category1/ChooseButton", "wait 1", cake, "wait 1.5", cake);
	}

	// The copies taken from the piles, in the order they were made.
	static UIDecoration[] Copies()
	{
		// Copies are the UIDecorations that have no parent.
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<UIDecoration>(), d => d.transform.parent == null);
	}

	static GameObject Sample(int pile)
	{
		return GameObject.Find(Pile + pile + "/Sprinkle(Clone)");
	}

	[Fact]
	public void ACopyDroppedOnTheCakeStaysAndOneDroppedOffReturns()
	{
		Run(OnCake);
		UIDecoration copy = Assert.Single(Copies());
		Assert.True(Vector3.Distance(new Vector3(0, 0.5f, 0), copy.transform.position) < 0.01f);
		Assert.Equal(Color.red, copy.GetComponent<SpriteRenderer>().color);

		Run("drag " + Pile + "2 0 100");
		Assert.Same(copy, Assert.Single(Copies()));

		Run("send " + Pile + "1 OnConfirmCookLab");
		Assert.Null(Sample(1));
		Assert.Equal("cupcake_berry", copy.transform.parent.name);
	}

	[Fact]
	public void AnEmptyPileHidesItsSampleUntilAnUndo()
	{
		// Three drops empty the first pile and hide its sample, and the fourth adds no copy, so
		// the orders stay 10, 11 and 12.
		Run(OnCake, OnCake, OnCake);
		Assert.Null(Sample(1));
		Run(OnCake);
		UIDecoration[] copies = Copies();
		Assert.Equal(new int[] { 10, 11, 12 }, Array.ConvertAll(copies, d => d.GetComponent<SpriteRenderer>().sortingOrder));

		// The undo frees the last copy and tells its pile.
		copies[2].Pool.Free(copies[2]);
		Run("send " + Pile + "1 OnDecorationUndo");
		Assert.NotNull(Sample(1));
		Run("drag " + Pile + "2 -150 400");
		Assert.Equal(12, Copies()[2].GetComponent<SpriteRenderer>().sortingOrder);
	}
}
