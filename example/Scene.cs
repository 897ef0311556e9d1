/*
 * Creates every object of the running scene from code: seven root objects, the game managers, the
 * track with its pooled prefabs, the player, the animated puppy, the camera, and the UI tree with
 * its pages, prefabs and signal wiring. Build is the entry point, and it calls the small helpers
 * below. Each helper goes through Obj, so every position is in the parent's local space. Roots
 * stay inactive while their components and fields are filled in, and Build switches them on at the
 * end, so components wake with their values already set. Program calls Build once, before the
 * first frame.
 */
using System;
using UnityEngine;
using StrawberryShortcake;
using StrawberryShortcake.Shop;

/// <summary>
/// Builds in code what the engine's scene and prefabs hold: objects, components, inspector values,
/// signal targets, animator states, blank placeholder sprites and clips. Each root is built
/// inactive and activated once its values are set, as a loaded scene is.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer index of the ground. The player's ground mask is built from it as 1 &lt;&lt; 8 = 256,
	/// so the two stay in step if this changes.
	/// </summary>
	public const int GroundLayer = 8;

	/// <summary>
	/// The boost card prefab, for the page that lists boosts (not in the game's files).
	/// </summary>
	public static GameObject BoostCardPrefab;

	public static void Build()
	{
		GameObject game = Root("Game");
		GameObject track = Root("Track");
		GameObject player = Root("Player");
		GameObject puppy = Root("Puppy");
		GameObject cam = Root("Camera");
		GameObject ui = Root("UIRoot");
		GameObject analytics = Root("Analytics");
		// The analytics root holds only these two components, and it is the first root switched on
		// in the final loop.
		analytics.AddComponent<StrawberryOmniataManager>();
		analytics.AddComponent<StrawberryAppsFlyerManager>();

		// Game and its managers.
		game.AddComponent<TimeManager>();
		game.AddComponent<SoundsManager>();
		StrawberryGame strawberryGame = game.AddComponent<StrawberryGame>();
		StrawberryBoostsManager boosts = game.AddComponent<StrawberryBoostsManager>();
		// One boost entry, of the WateringCan type, matching the single boost listed in UIDatas in
		// BuildUI.
		boosts.boosts = new StrawberryBoostsManager.BoostData[] { new StrawberryBoostsManager.BoostData { type = StrawberryBonus.Type.WateringCan } };
		game.AddComponent<StrawberryIngameSounds>().ingameMusic = Clip("ingame_music");
		StrawberryShopItemsManager shopItems = game.AddComponent<StrawberryShopItemsManager>();
		// The blue skin is built with no parent, so it starts as a root object. It is then
		// registered as a prefab and becomes the only shop item.
		StrawberryShopItem blueSkin = Skin("puppy_blue", null);
		Host.MakePrefab(blueSkin.gameObject);
		shopItems.shopItems = new StrawberryShopItem[] { blueSkin };
		StrawberryRecipesManager recipes = game.AddComponent<StrawberryRecipesManager>();
		// Four cake prefabs in this order; Cake() gives each one its own Cake and Frosting parts.
		recipes.cakePrefabs = new UICake[] { Cake("CupcakePrefab"), Cake("CakePrefab"), Cake("IceCreamPrefab"), Cake("SuperCakePrefab") };
		StrawberryTutorialManager tutorial = game.AddComponent<StrawberryTutorialManager>();
		// The pointer sits under the UI root and is hidden at once, so it stays off when the UI
		// root is activated.
		tutorial.pointer = Sprited("TutorialPointer", ui.transform, 0, 0).gameObject;
		tutorial.pointer.SetActive(false);

		// The track: pools, a block, the ground and a spring flower.
		StrawberryTrack strawberryTrack = track.AddComponent<StrawberryTrack>();
		// The pooled prefabs are a bonus coin and a big butterfly, with the pool size of 2 set on
		// the next line.
		strawberryTrack.poolPrefabs = new StrawberryPoolObject[] { BonusCoin(), Butterfly() };
		strawberryTrack.poolSize = 2;
		GameObject block = Obj("Block", track.transform, 0, 0, 20);
		StrawberryBlock strawberryBlock = block.AddComponent<StrawberryBlock>();
		// Configuration 0 is Default and 1 is AirBonuses, so the index of 1 set below selects
		// AirBonuses.
		strawberryBlock.data = new StrawberryBlockData { name = "Meadow_1", configurations = new SBS.Neverending.NeverendingBlockConf[] { new SBS.Neverending.NeverendingBlockConf { name = "Default" }, new SBS.Neverending.NeverendingBlockConf { name = "AirBonuses" } } };
		strawberryBlock.environments = new StrawberryEnv[] { StrawberryEnv.Meadow, StrawberryEnv.Forest };
		strawberryBlock.activeConfigurationIndex = 1;
		Obj("Placeholder", block.transform, 0, 0, 0);
		GameObject ground = Obj("Ground", track.transform, 0, 0, 0);
		// The ground goes on GroundLayer, which is the only bit set in the character's groundMask.
		ground.layer = GroundLayer;
		BoxCollider groundBox = ground.AddComponent<BoxCollider>();
		// The box spans x -20 to 20, y -1 to 0 and z -100 to 2100 (centre 1000 ± 1100), so its top
		// face lies at y 0 along the whole run.
		groundBox.center = new Vector3(0, -0.5f, 1000);
		groundBox.size = new Vector3(40, 1, 2200);
		GameObject flower = Obj("SpringFlower", track.transform, 0, 0, 10);
		SphereCollider flowerTrigger = flower.AddComponent<SphereCollider>();
		// A trigger rather than a solid collider, with a radius of 1 around the flower at z 10.
		flowerTrigger.isTrigger = true;
		flowerTrigger.radius = 1;
		flower.AddComponent<SpringFlowerCoin>().timeOffset = 1;

		// The player.
		player.tag = "Player";
		// The rigidbody's own gravity is off; the character is given an extraGravity of -10 below.
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<SphereCollider>();
		StrawberryCharacter character = player.AddComponent<StrawberryCharacter>();
		// Only bit 8 is set (value 256), so only objects on GroundLayer count as ground.
		character.groundMask = 1 << GroundLayer;
		character.startSceneInterval = 1;
		character.extraGravity = -10;
		StrawberryPlayer strawberryPlayer = player.AddComponent<StrawberryPlayer>();
		strawberryPlayer.speed = 8;

		// The puppy, with its animator states standing in for the controller asset.
		puppy.tag = "Puppy";
		// The puppy starts at the same offset that is set as its playerLocalTarget below. The
		// player stays at the origin here, so at the start the puppy already sits on its target.
		puppy.transform.position = new Vector3(1.2f, 0, -1.5f);
		StrawberryPuppy strawberryPuppy = puppy.AddComponent<StrawberryPuppy>();
		strawberryPuppy.player = strawberryPlayer;
		strawberryPuppy.shadow = Sprited("Shadow", puppy.transform, 0, 0).transform;
		strawberryPuppy.head = Obj("Head", puppy.transform, 0, 0.5f, 0.3f).transform;
		strawberryPuppy.fxBark = Obj("FxBark", puppy.transform, 0, 0.5f, 0.4f).AddComponent<ParticleSystem>();
		strawberryPuppy.playerLocalTarget = new Vector3(1.2f, 0, -1.5f);
		strawberryPuppy.maxVelocity = 12;
		strawberryPuppy.maxAcceleration = 80;
		Animator puppyAnimator = puppy.AddComponent<Animator>();
		// Five states. Idle and Running get the extra true flag, which Jumping, Landing and
		// StartScene1 lack, and StartScene1 has the largest value, 2.
		puppyAnimator.AddState("Idle", 1, true);
		puppyAnimator.AddState("Running", 0.5f, true);
		puppyAnimator.AddState("Jumping", 0.6f);
		puppyAnimator.AddState("Landing", 0.2f);
		puppyAnimator.AddState("StartScene1", 2);
		// The StartRunning trigger leads to Running from either Idle or StartScene1. Only the
		// StartScene1 transition carries the extra arguments.
		puppyAnimator.AddTransition("Idle", "Running", "StartRunning");
		puppyAnimator.AddTransition("StartScene1", "Running", "StartRunning", -1, null, true, 0.2f);
		// JumpTrigger is only listed from Running. Jumping and Landing go back to Running with no
		// trigger and a value of 1.
		puppyAnimator.AddTransition("Running", "Jumping", "JumpTrigger");
		puppyAnimator.AddTransition("Jumping", "Running", null, 1);
		puppyAnimator.AddTransition("Landing", "Running", null, 1);
		strawberryPuppy.animator = puppyAnimator;
		// The default skin is a child of the puppy, so it is activated together with the puppy
		// root.
		Skin("puppy_default", puppy.transform);
		// The pink skin is not built now. When the delegate registered under puppy_pink runs, it
		// creates the skin as a root object tagged PuppySkin.
		Host.RegisterLevel("puppy_pink", delegate { Skin("puppy_pink", null).tag = "PuppySkin"; });

		// The camera.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 3, -6);
		// A perspective camera placed 3 units up and 6 units behind the origin.
		cam.AddComponent<Camera>().orthographic = false;
		cam.AddComponent<StrawberryCamera>();
		cam.AddComponent<CameraCurvedEffect>();
		strawberryGame.player = strawberryPlayer;
		strawberryGame.playerCamera = cam.GetComponent<StrawberryCamera>();
		strawberryPlayer.puppy = strawberryPuppy;
		// Signal.Invoke sends to its targets in list order with RequireReceiver. Game start
		// therefore sends StartGame before StartRunning, and quit sends EndRunning before
		// QuitGame; each message needs a receiver on the puppy.
		strawberryGame.onStartGame.AddTarget(puppy, "StartGame");
		strawberryGame.onStartGame.AddTarget(puppy, "StartRunning");
		strawberryGame.onQuitGame.AddTarget(puppy, "EndRunning");
		strawberryGame.onQuitGame.AddTarget(puppy, "QuitGame");

		// The UI is filled in while its root is still inactive, and the boost card prefab is made
		// after it.
		BuildUI(ui);
		BoostCardPrefab = BoostCard();

		// This order fixes the order in which the roots wake: analytics first, the game managers
		// next, the UI root last. The boost card prefab is not in the list.
		foreach (GameObject root in new GameObject[] { analytics, game, track, player, puppy, cam, ui })
		{
			root.SetActive(true);
		}
	}

	static void BuildUI(GameObject ui)
	{
		ui.AddComponent<UIRoot>();
		StrawberryInterfaceSounds sounds = ui.AddComponent<StrawberryInterfaceSounds>();
		sounds.offgameMusic = Clip("offgame_music");
		sounds.click = Clip("click");
		sounds.goodAction = Clip("good_action");
		sounds.badAction = Clip("bad_action");
		sounds.magicBox = Clip("magic_box");
		sounds.recipeBranches = Clip("recipe_branches");
		UIManager manager = ui.AddComponent<UIManager>();
		GameObject uiCamera = Obj("UICamera", ui.transform, 0, 0, -10);
		manager.UICamera = uiCamera.AddComponent<Camera>();
		// An orthographicSize of 4.8 puts the top edge 4.8 units above centre. The highest item
		// placed below, the coins anchor at y 4.4, lies just inside it.
		manager.UICamera.orthographicSize = 4.8f;
		// This must match the name of a page built below, and CookCategoriesPage is one of them.
		manager.startPage = "CookCategoriesPage";
		UIDatas datas = ui.AddComponent<UIDatas>();
		// One entry per FruitType value, in the enum's order. Each gets sprites named from the
		// value (fruit_ or char_ plus its name) and a white tint.
		FruitType[] fruits = (FruitType[])Enum.GetValues(typeof(FruitType));
		datas.allIngredients = Array.ConvertAll(fruits, delegate(FruitType f)
		{
			return new UIDatas.UIFruitDatas { type = f, fruitSprite = Blank("fruit_" + f), fruitColor = Color.white, characterIcon = Blank("char_" + f) };
		});
		datas.allBoosts = new UIDatas.UIBoostDatas[] { new UIDatas.UIBoostDatas { type = StrawberryBonus.Type.WateringCan, boostIco = Blank("boost_WateringCan") } };

		// Cook categories page.
		GameObject categories = Page(ui, "CookCategoriesPage");
		UICookCategoriesPage categoriesPage = categories.AddComponent<UICookCategoriesPage>();
		Coins(categories);
		Obj("CategoriesScroller", categories.transform, 0, 2.5f, 0).AddComponent<UIScroller>();
		// Releasing the back button sends Signal_OnBackButtonRelease to the page object itself.
		categoriesPage.backButton = Button("BackButton", categories.transform, -2.6f, 4.2f, 1, 1, categories, "Signal_OnBackButtonRelease");
		// Index i holds icon i + 1, so the sprites run from category_icon1 to category_icon4, and
		// likewise for the _gh set.
		categoriesPage.categoriesIcons = new Sprite[4];
		categoriesPage.categoriesIconsGh = new Sprite[4];
		for (int i = 0; i < 4; i++)
		{
			categoriesPage.categoriesIcons[i] = Blank("category_icon" + (i + 1));
			categoriesPage.categoriesIconsGh[i] = Blank("category_icon_gh" + (i + 1));
		}
		// The category button is a prefab. The page gets it through categoryButtonPrefab instead
		// of holding fixed buttons.
		GameObject categoryButton = Prefab("CategoryButton");
		UICategoryButton uiCategoryButton = categoryButton.AddComponent<UICategoryButton>();
		// Both buttons share the same spot and the same 4 by 1.2 size, and neither has a release
		// target. Each one carries its own icon.
		uiCategoryButton.button = Button("ChooseButton", categoryButton.transform, 0, 0, 4, 1.2f, null, null);
		// Normal has a nine-slice height of 1.4, a little taller than the button's 1.2 collider.
		Obj("Normal", uiCategoryButton.button.transform, 0, 0, 0).AddComponent<UINineSlice>().height = 1.4f;
		uiCategoryButton.disabledButton = Button("DisabledButton", categoryButton.transform, 0, 0, 4, 1.2f, null, null);
		uiCategoryButton.icon = Sprited("Icon", uiCategoryButton.button.transform, -1.5f, 0);
		uiCategoryButton.iconGh = Sprited("IconGh", uiCategoryButton.disabledButton.transform, -1.5f, 0);
		uiCategoryButton.title = Text("Title", categoryButton.transform, 0.3f, 0.3f);
		uiCategoryButton.description = Text("Description", categoryButton.transform, 0.3f, -0.3f);
		categoriesPage.categoryButtonPrefab = categoryButton;

		// Cookbook page.
		GameObject cookBook = Page(ui, "CookBookPage");
		UICookBook uiCookBook = cookBook.AddComponent<UICookBook>();
		Coins(cookBook);
		Obj("RecipeScroller", cookBook.transform, 0, 0.5f, 0).AddComponent<UIScroller>();
		// The flower sprite is three levels down: UpAnchor at y 4, then Icons, then the sprite at
		// local zero.
		Sprited("flower_cookbook", Obj("Icons", Obj("UpAnchor", cookBook.transform, 0, 4, 0).transform, 0, 0, 0).transform, 0, 0);
		uiCookBook.tutorialPlaceholder = Obj("TutorialPlaceholder", cookBook.transform, 0, 1, 0).transform;
		uiCookBook.loadingWidget = Obj("LoadingWidget", cookBook.transform, 0, 0, 0);
		uiCookBook.loadingWidget.AddComponent<Animator>().AddState("strawberry_loading_anim", 1, true);
		uiCookBook.backButton = Button("BackButton", cookBook.transform, -2.6f, 4.2f, 1, 1, cookBook, "Signal_OnBackButtonRelease");
		// The shop button is not stored on the page; it reaches the page only through its release
		// signal.
		Button("ShopButton", cookBook.transform, 2.6f, 4.2f, 1, 1, cookBook, "Signal_OnShopButtonRelease");
		uiCookBook.uiRecipePrefab = RecipeCard();

		// Cook lab page, with its decoration piles.
		GameObject cookLab = Page(ui, "CookLabPage");
		cookLab.AddComponent<UIDecorationsManager>().cakePlaceholder = Obj("CakePlaceholder", cookLab.transform, 0, 0.5f, 0).transform;
		GameObject decoration = Prefab("Sprinkle");
		// Prefab adds no renderer, so this SpriteRenderer is the one that comes with UIDecoration.
		// The same holds for the cake parts' collider and renderer and for each button's
		// BoxCollider2D.
		decoration.AddComponent<UIDecoration>().GetComponent<SpriteRenderer>().sprite = Blank("sprinkle");
		decoration.GetComponent<SpriteRenderer>().sortingOrder = 10;
		for (int i = 0; i < 2; i++)
		{
			// The piles sit at x -1.5 and x 1.5 (for i = 0 and 1), both at y -3.5.
			GameObject pile = Obj("Pile" + (i + 1), cookLab.transform, -1.5f + 3 * i, -3.5f, 0);
			UIDecorationPool pool = pile.AddComponent<UIDecorationPool>();
			// Both piles use the one Sprinkle prefab as their source and differ only in colour:
			// red for the first, blue for the second.
			pool.source = decoration.GetComponent<UIDecoration>();
			pool.color = i == 0 ? Color.red : Color.blue;
			pool.count = 3;
			// Four scaling factors, one for each class index from 0 to 3.
			pool.scalingPerClass = new float[] { 1, 1.2f, 1.1f, 0.9f };
		}

		// Shop, in-app and in-game pages.
		GameObject shop = Page(ui, "ShopPage");
		UIShopPage shopPage = shop.AddComponent<UIShopPage>();
		// Coins returns the tfCoins text. The shop and in-app pages keep it, while the other pages
		// build the same elements but drop it.
		shopPage.tfCoins = Coins(shop);
		// Buttons are stacked by index: y 2 and 0.5 here, and y 2, 0.5 and -1 for the three in-app
		// products.
		shopPage.inappButtons = InappButtons(shop, "unlock_orange", "unlock_friends");
		GameObject inapp = Page(ui, "InAppPage");
		UIInAppPage inappPage = inapp.AddComponent<UIInAppPage>();
		inappPage.tfCoins = Coins(inapp);
		inappPage.inappButtons = InappButtons(inapp, "coins_pack", "fruits_pack", "unlock_friends");
		// The in-game page has only the UIPage component.
		Page(ui, "IngamePage");

		// Popups are built without Page, so they carry UIPopup and no UIPage.
		foreach (string popup in new string[] { "PausePopup", "NotEnoughCoinsPopup", "NotEnoughFruitsPopup", "UnlockCharactersPopup", "UnlockedItemsPopup" })
		{
			Obj(popup, ui.transform, 0, 0, 0).AddComponent<UIPopup>();
		}
	}

	static GameObject RecipeCard()
	{
		GameObject card = Prefab("RecipeCard");
		UICookBookRecipe recipe = card.AddComponent<UICookBookRecipe>();
		// The fruit lines, together with the popup background, and the plus buttons are kept under
		// two separate parents.
		Transform popupElements = Obj("CakePopupElements", card.transform, 0, 0, 0).transform;
		GameObject popupBG = Obj("PopupBG", popupElements, 0, 0, 0);
		popupBG.AddComponent<UINineSlice>().width = 4.5f;
		Sprited("branch_left", popupBG.transform, -2, 2);
		Sprited("branch_right", popupBG.transform, 2, 2);
		Transform fruitButtons = Obj("FruitButtons", card.transform, 0, -2.8f, 0).transform;
		for (int i = 0; i < 4; i++)
		{
			// Lines step down by 0.8 at x 1.2: y 1.5, 0.7, -0.1 and -0.9 for i = 0 to 3.
			Transform element = Obj("FruitElement" + (i + 1), popupElements, 1.2f, 1.5f - 0.8f * i, 0).transform;
			Sprited("FruitPlaceholder", element, 0, 0);
			Text("FruitText", element, 0.5f, 0);
			// Buttons step right by 1.1, at x -1.65, -0.55, 0.55 and 1.65, centred on the card.
			Transform button = Obj("FruitButtonElement" + (i + 1), fruitButtons, -1.65f + 1.1f * i, 0, 0).transform;
			// All four plus buttons send the same Signal_OnFruitButtonRelease to the card.
			Button("PlusButton", button, 0, 0, 1, 1, card, "Signal_OnFruitButtonRelease");
			Sprited("FruitPlaceholder", button, 0, 0);
			Text("FruitText", button, 0, -0.5f);
		}
		Transform cake = Obj("Cake", card.transform, -0.8f, 0.3f, 0).transform;
		// The cake button gets no release target here.
		recipe.cakeButton = Button("CakeButton", cake, 0, 0, 2.5f, 2.5f, null, null);
		Obj("CakePlaceholder", cake, 0, 0, 0);
		Sprited("glow_cupcake", cake, 0, 0);
		// The box sprite also carries an Animation with one clip, box_open, which lasts one second
		// and is added under its own name.
		recipe.box = Sprited("Box", cake, 0, 0).gameObject.AddComponent<Animation>();
		AnimationClip open = new AnimationClip();
		open.name = "box_open";
		open.length = 1;
		recipe.box.AddClip(open, open.name);
		return card;
	}

	static UICake Cake(string name)
	{
		GameObject cake = Prefab(name);
		UICake uiCake = cake.AddComponent<UICake>();
		// Two parts, Cake at local y -0.5 and Frosting at y 0.5, each named after its enum value.
		foreach (UICakePart.Type type in new UICakePart.Type[] { UICakePart.Type.Cake, UICakePart.Type.Frosting })
		{
			GameObject part = Obj(type.ToString(), cake.transform, 0, type == UICakePart.Type.Cake ? -0.5f : 0.5f, 0);
			part.AddComponent<UICakePart>().type = type;
			// A 2 by 1 rectangle with corners at (±1, ±0.5). With the ±0.5 offsets, the cake part
			// spans y -1 to 0 and the frosting y 0 to 1, so they meet at y 0.
			part.GetComponent<PolygonCollider2D>().points = new Vector2[] { new Vector2(-1, -0.5f), new Vector2(1, -0.5f), new Vector2(1, 0.5f), new Vector2(-1, 0.5f) };
			// Sprite names join the prefab and part names, for example CakePrefab_Frosting.
			part.GetComponent<SpriteRenderer>().sprite = Blank(name + "_" + type);
			// Both parts are given the same two colours.
			part.AddComponent<UICakeColors>().colors = new Color[] { new Color(1, 0.7f, 0.8f), Color.white };
		}
		return uiCake;
	}

	static GameObject BoostCard()
	{
		GameObject card = Prefab("BoostCard");
		Transform texts = Obj("BoostTexts", card.transform, 0, 0, 0).transform;
		Text("BoostName", texts, 0, 0.4f);
		Text("BoostDescription", texts, 0, 0);
		Transform hearts = Obj("HeartsBar", card.transform, 0, -0.4f, 0).transform;
		for (int i = 0; i < 5; i++)
		{
			// Five hearts from x -1 to 1 in steps of 0.5. Each heart holds both an on sprite and
			// an off sprite at the same spot.
			Transform heart = Obj("Heart" + (i + 1), hearts, -1 + 0.5f * i, 0, 0).transform;
			Sprited("on", heart, 0, 0);
			Sprited("off", heart, 0, 0);
		}
		// Buying sends Signal_OnBuyBoostRelease to the card root, which gets UIBoostObject below.
		UIButton buy = Button("ShopPopupButton", card.transform, 1.5f, 0, 1.5f, 0.8f, card, "Signal_OnBuyBoostRelease");
		Text("PriceText", buy.transform, 0, 0);
		UIButtonChangeState changeState = buy.gameObject.AddComponent<UIButtonChangeState>();
		// The normal and disabled icons overlap at x -0.5 on the button.
		changeState.normalIcon = Sprited("NormalIcon", buy.transform, -0.5f, 0).gameObject;
		changeState.disabledIcon = Sprited("DisabledIcon", buy.transform, -0.5f, 0).gameObject;
		Sprited("BoostIcon", card.transform, -1.5f, 0);
		card.AddComponent<UIBoostObject>();
		return card;
	}

	static StrawberryPoolObject BonusCoin()
	{
		GameObject coin = Prefab("BonusCoin");
		StrawberryPoolObject poolObject = coin.AddComponent<StrawberryPoolObject>();
		poolObject.type = StrawberryObjects.BonusCoin;
		coin.AddComponent<StrawberryBonus>();
		// The same Material object is both the switch's base and the mesh's first slot. The rim
		// material is in no switch, and the single switch maps Forest to coin_forest.
		Material baseMaterial = new Material("coin_meadow");
		poolObject.materialSwitches = new StrawberryPoolObject.MaterialSwitch[]
		{
			new StrawberryPoolObject.MaterialSwitch
			{
				baseMaterial = baseMaterial,
				otherMaterials = new StrawberryPoolObject.EnvAndMaterial[] { new StrawberryPoolObject.EnvAndMaterial { environment = StrawberryEnv.Forest, material = new Material("coin_forest") } }
			}
		};
		Obj("Mesh", coin.transform, 0, 0, 0).AddComponent<MeshRenderer>().sharedMaterials = new Material[] { baseMaterial, new Material("coin_rim") };
		return poolObject;
	}

	static StrawberryPoolObject Butterfly()
	{
		GameObject butterfly = Prefab("BigButterfly");
		StrawberryPoolObject poolObject = butterfly.AddComponent<StrawberryPoolObject>();
		poolObject.type = StrawberryObjects.BigButterfly;
		AudioSource wings = butterfly.AddComponent<AudioSource>();
		wings.clip = Clip("butterfly_wings");
		wings.loop = true;
		// The wing sound loops but does not start playing on its own.
		wings.playOnAwake = false;
		Obj("Body", butterfly.transform, 0, 0, 0).AddComponent<MeshRenderer>();
		Animator animator = butterfly.AddComponent<Animator>();
		animator.AddState("Start", 1);
		animator.AddState("Loop", 1, true);
		animator.AddState("End", 1);
		// Only Start and End are given motion vectors, (0, 2, 0) and (0, 3, 0); Loop has none.
		animator.SetMotion("Start", new Vector3(0, 2, 0));
		animator.SetMotion("End", new Vector3(0, 3, 0));
		// Start moves on to Loop with no trigger. End is reached from the state named Any on
		// PlayerJumpsOffTrigger.
		animator.AddTransition("Start", "Loop", null, 1);
		animator.AddTransition("Any", "End", "PlayerJumpsOffTrigger");
		// Two events are marked in Start, ShowGraphicsEvent at 0.2 and then
		// PlayerJumpsOnButterflyEvent at 0.9.
		animator.AddEvent("Start", 0.2f, "ShowGraphicsEvent");
		animator.AddEvent("Start", 0.9f, "PlayerJumpsOnButterflyEvent");
		butterfly.AddComponent<StrawberryBigButterfly>();
		return poolObject;
	}

	static StrawberryShopItem Skin(string id, Transform parent)
	{
		// With a null parent the skin becomes a root object at the origin. The id is both the
		// object's name and the shop item's id.
		GameObject skin = Obj(id, parent, 0, 0, 0);
		StrawberryShopItem item = skin.AddComponent<StrawberryShopItem>();
		item.id = id;
		skin.AddComponent<StrawberryPuppySkin>();
		Sprited("Body", skin.transform, 0, 0.4f);
		return item;
	}

	static UIButton[] InappButtons(GameObject page, params string[] products)
	{
		return Array.ConvertAll(products, delegate(string product)
		{
			// The row comes from Array.IndexOf, which returns the first match, so two equal
			// product names would share the same y.
			UIButton button = Button(product, page.transform, 0, 2 - 1.5f * Array.IndexOf(products, product), 4, 1.2f, null, null);
			Sprited("Bought", button.transform, 1.5f, 0);
			return button;
		});
	}

	static UITextField Coins(GameObject page)
	{
		// The coins group sits at (2, 4.4) in the page under TopRightAnchor, with its plus button
		// 0.8 to the right of the text.
		Transform coins = Obj("CoinsElements", Obj("TopRightAnchor", page.transform, 2, 4.4f, 0).transform, 0, 0, 0).transform;
		Button("PlusButton", coins, 0.8f, 0, 0.6f, 0.6f, null, null);
		return Text("tfCoins", coins, 0, 0);
	}

	static GameObject Page(GameObject ui, string name)
	{
		GameObject page = Obj(name, ui.transform, 0, 0, 0);
		page.AddComponent<UIPage>();
		return page;
	}

	static UIButton Button(string name, Transform parent, float x, float y, float width, float height, GameObject target, string method)
	{
		GameObject go = Obj(name, parent, x, y, 0);
		UIButton button = go.AddComponent<UIButton>();
		// The collider's size is the hit area, for example 1 by 1 for the back buttons.
		go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		// With no target, the release signal keeps an empty target list and invoking it sends
		// nothing.
		if (null != target)
		{
			button.onReleaseEvent.AddTarget(target, method);
		}
		return button;
	}

	static UITextField Text(string name, Transform parent, float x, float y)
	{
		return Obj(name, parent, x, y, 0).AddComponent<UITextField>();
	}

	static SpriteRenderer Sprited(string name, Transform parent, float x, float y)
	{
		SpriteRenderer renderer = Obj(name, parent, x, y, 0).AddComponent<SpriteRenderer>();
		// The sprite is named after its object, so Look prints the object's name as the sprite.
		renderer.sprite = Blank(name);
		return renderer;
	}

	/// <summary>
	/// A blank placeholder sprite standing in for the missing art.
	/// </summary>
	static Sprite Blank(string name)
	{
		// 64 by 64 pixels at 100 pixels per unit gives a 0.64 unit square with its pivot at the
		// centre.
		Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// A silent placeholder clip.
	/// </summary>
	static AudioClip Clip(string name)
	{
		// 44100 samples at 44100 Hz on one channel last one second.
		return AudioClip.Create(name, 44100, 1, 44100, false, false);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		// Inactive from creation, so nothing on it wakes until Build switches it on.
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Host.MakePrefab(go);
		return go;
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z are in the parent's space; a null
		// parent makes a root object.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
}
