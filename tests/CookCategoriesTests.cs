/*
 * Checks the cook book category page: its texts and buttons for unlocked and locked categories,
 * opening a cook book, the unlock popup and the Escape key. One test resets the host and builds
 * the scene by hand so the first-time tutorial flag is set before the first step, then checks that
 * the tutorial pointer and the blocked buttons keep the page in place.
 */
using UnityEngine;
using Xunit;

public class CookCategoriesTests : SceneTest
{
	const string Cat = "UIRoot/CookCategoriesPage/CategoriesScroller/Category";

	static string Sfx { get { return GameObject.Find("Game").GetComponents<AudioSource>()[1].clip?.name; } }

	[Fact]
	public void AnUnlockedCategoryOpensItsCookbook()
	{
		// The unlock is bought and the game quit and started again, so the page is built with the
		// category already unlocked.
		Run("send Game GiveInApp unlock_orange", "quit");
		Start();
		Assert.Contains("ui_menu cookbook_categories", StrawberryOmniataManager.Instance.events);
		Assert.Equal("Bake big cakes", Find<UITextField>(Cat + "2/Description").text);
		// A locked category has no ChooseButton.
		Assert.Null(GameObject.Find(Cat + "3/ChooseButton"));
		Assert.Equal("Unlock 3 friends to make ice creams", Find<UITextField>(Cat + "3/Description").text);

		Run("tap " + Cat + "2/ChooseButton");
		Assert.Equal("CookBookPage", UIManager.Instance.ActivePageName);
		Assert.Equal(StrawberryRecipesManager.CookbookTypes.Cakes, StrawberryRecipesManager.Instance.GetCurrentCookbookType());
		Assert.Equal("click", Sfx);
	}

	[Fact]
	public void ALockedCategoryOffersTheUnlockAndTheBackKeyGoesBack()
	{
		// Escape on the categories page goes back to the page opened before it.
		Run("send UIRoot GoToPage IngamePage", "send UIRoot GoToPage CookCategoriesPage", "key Escape");
		Assert.Equal("IngamePage", UIManager.Instance.ActivePageName);

		Run("send UIRoot GoToPage CookCategoriesPage", "tap " + Cat + "4/DisabledButton");
		Assert.Equal("UnlockCharactersPopup", UIManager.Instance.FrontPopup.name);
		Assert.Equal("CookCategoriesPage", UIManager.Instance.ActivePageName);
	}

	[Fact]
	public void TheFirstTimeTutorialPointsAtCupcakesAndBlocksTheRest()
	{
		// The scene is built by hand so the tutorial flag is set before the first Host.Step, which
		// places the pointer.
		Host.Reset();
		Scene.Build();
		StrawberryTutorialManager.Instance.firstTimeTutorial = true;
		Host.Step();
		Assert.Equal(GameObject.Find(Cat + "1/ChooseButton").transform.position, GameObject.Find("UIRoot/TutorialPointer").transform.position);
		Assert.Equal(UIButton.StateType.Disabled, Find<UIButton>("UIRoot/CookCategoriesPage/BackButton").State);

		// During the tutorial, tapping a locked category and pressing Escape open no popup, play
		// no sound and leave the page unchanged.
		Run("send UIRoot GoToPage IngamePage", "send UIRoot GoToPage CookCategoriesPage", "tap " + Cat + "2/DisabledButton", "key Escape");
		Assert.Null(UIManager.Instance.FrontPopup);
		Assert.Null(Sfx);
		Assert.Equal("CookCategoriesPage", UIManager.Instance.ActivePageName);
	}
}
