/*
 * Builds and drives the cookbook page, where the player scrolls sideways through recipe widgets
 * and taps one to cook it. On show it either asks the recipes manager to start loading cakes or,
 * if they are loaded, calls InitCookBookPage (CakesLoaded calls it too). That method builds one
 * UICookBookRecipe per recipe inside a horizontal scroller. Each frame Update activates only
 * widgets near the scroller centre, lays out their buttons by distance, and calls UpdateRecipes
 * once the scroller settles, so the centred recipe shows its branches and becomes the current
 * recipe. OnHide destroys the widgets, and backClicked decides whether the cakes are hidden or
 * unloaded.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Strawberry Shortcake/UI/UICookBook")]
public class UICookBook : MonoBehaviour
{
    #region public members
    public UIButton      backButton;
    public GameObject    uiRecipePrefab;
    public Transform     tutorialPlaceholder;
    public GameObject loadingWidget;
    #endregion

    #region private members
    private GameObject recipeFlower;
    private GameObject cookBookRecipe;
    /// <summary>
    /// Parallel to activeRecipesObjects: index i in both lists is the same recipe, and the
    /// scroller's snapX indexes into both.
    /// </summary>
    private List<UICake> activeRecipes = new List<UICake>();
    private List<UICookBookRecipe> activeRecipesObjects = new List<UICookBookRecipe>();
    private string lastViewedRecipeId = string.Empty;
    private UIScroller recipeScroller = null;
    /// <summary>
    /// Index of the widget whose branches are shown; -1 means none yet, which makes UpdateRecipes
    /// treat the current snap slot as new.
    /// </summary>
    private int currentScrollerSnapX = -1;
    /// <summary>
    /// False while the first-time tutorial waits for the scroller to stop easing before starting
    /// its cake-tap step.
    /// </summary>
    private bool tutorialStepPlaced = true;
    private UITextField tfCoins;
    private bool backClicked = false;
    
    /// <summary>
    /// Counts consecutive frames: upward while recipes are loading, downward below zero while they
    /// are not, so LateUpdate can debounce the loading widget.
    /// </summary>
    private int inCoroutineFrameCounter = 0;
    #endregion

	/// <summary>
	/// Called when [show] .
    /// Tracking
	/// </summary>
	/// <param name='page'>
	/// Page.
	/// </param>
    void OnShow(UIPage page)
    {
        // Stays empty for any cookbook type not listed below, and is then tracked as an empty menu
        // name.
        string trackingName = "";
        switch (StrawberryRecipesManager.Instance.GetCurrentCookbookType())
        {
            case StrawberryRecipesManager.CookbookTypes.CupCakes:
                trackingName = "cookbook_cupcakes";
                break;
            case StrawberryRecipesManager.CookbookTypes.Cakes:
                trackingName = "cookbook_cakes";
                break;
            case StrawberryRecipesManager.CookbookTypes.IceCreams:
                trackingName = "cookbook_icecream";
                break;
            case StrawberryRecipesManager.CookbookTypes.SuperCakes:
                trackingName = "cookbook_special_cakes";
                break;
        }

        if (StrawberryOmniataManager.Instance != null)
            StrawberryOmniataManager.Instance.TrackUiMenu(trackingName);


        StrawberryGame.Instance.DisableCamera();
        loadingWidget.SetActive(false);
        backClicked = false;
        tfCoins.text = StrawberryPersistentData.Instance.GetTotalCoins().ToString();
		
        // When cakes are not loaded yet this only starts the load, and the scroller stays empty
        // until InitCookBookPage runs.
        if (!Manager<StrawberryRecipesManager>.Get().cakesLoaded)
        {
            Manager<StrawberryRecipesManager>.Get().StartLoadCakes();
        }
        else
        {	
            InitCookBookPage();
        }

        // Resets the flower to zero scale; startScaleTime of -1 keeps the scale-in easing in
        // Update off, since it only runs while startScaleTime is above 0.
        lastOffsetPosition = recipeScroller.Offset;
        scale = 0;
        startScaleTime = -1;
        recipeFlower.transform.localScale = Vector3.zero;
        
        transform.FindChild("TopRightAnchor/CoinsElements").gameObject.SetActive(false);
    }
    
    void UpdateTutorialStep()
    {
        // During the first-time tutorial, input is blocked while the scroller eases (the intro
        // bounce). When easing stops, input is re-enabled, the offset is recorded and
        // TapCookbookCake starts exactly once. From then on the scroller is pinned to that offset
        // with zero velocity every frame, so the player cannot scroll away from the tutorial cake.
        if (Manager<StrawberryTutorialManager>.Get().firstTimeTutorial)
        {
            if (recipeScroller.IsEasing)
            {
                UIManager.Instance.disableInputs = true;
            }

            if (!recipeScroller.IsEasing && !tutorialStepPlaced)
            {
                UIManager.Instance.disableInputs = false;
                tutorialStepPlaced = true;
                recipeScrollerOffset = recipeScroller.Offset;
                Manager<StrawberryTutorialManager>.Get().StartTutorialAction(StrawberryTutorialManager.TutorialActions.TapCookbookCake);
            }
            if (tutorialStepPlaced)
            {
                recipeScroller.Offset = recipeScrollerOffset;
                recipeScroller.OffsetVelocity = Vector2.zero;
            }
        }
    }
    
    /// <summary>
    /// Raises the hide page event
    /// </summary>
    /// <param name="page">The page</param>
    void OnHide(UIPage page)
    {
        StrawberryGame.Instance.EnableCamera();
        // Each widget's cake is detached before the widget is destroyed. The UICake objects in
        // activeRecipes are handled separately below.
        for (int i = 0; i < activeRecipesObjects.Count; i++)
        {
            activeRecipesObjects[i].DetachCake();
            Destroy(activeRecipesObjects[i].gameObject);
        }

        // Leaving forward, for example to CookLabPage, only hides the cakes. Leaving through the
        // back button calls StartUnloadCupcake instead, if the cakes are loaded.
        if (!backClicked)
        {
            for (int i = 0; i < activeRecipes.Count; i++)
            {
                activeRecipes[i].Hide();
            }
        }
        else
        {
            if (Manager<StrawberryRecipesManager>.Get() != null)
            {
                if (Manager<StrawberryRecipesManager>.Get().cakesLoaded)
                {
                    Manager<StrawberryRecipesManager>.Get().StartUnloadCupcake();
                }
            }
        }
        // Must be cleared because InitCookBookPage appends to this list on every build, while
        // activeRecipes is replaced there.
        activeRecipesObjects.Clear();
        Manager<StrawberryTutorialManager>.Get().RemoveTutorialElements();
    }

    /// <summary>
    /// Called when [back button release].
    /// Tracking
    /// </summary>
    /// <param name='button'>
    /// Button.
    /// </param>
    void Signal_OnBackButtonRelease(UIButton button)
    {
        // Set before GoBack so OnHide, which reads it, treats this exit as a back navigation.
        backClicked = true;
        Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
		UIManager.Instance.GoBack();
    }

    void Signal_OnShopButtonRelease(UIButton button)
    {
        Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
        Manager<UIManager>.Get().GoToPage("ShopPage");
    }

    void Signal_OnMoreCoinsRelease(UIButton button)
    {
    }

    /// <summary>
    /// Called when [cake button release].
    /// </summary>
    /// <param name='button'>
    /// Button.
    /// </param>
    void Signal_OnCakeButtonRelease(UIButton button)
    {
        // The tapped button is not used; the action always applies to the recipe at the scroller's
        // current snap slot.
        UICake activeRecipe = activeRecipes[recipeScroller.snapX];
        // There are three outcomes. If the recipe is doable and its box is not active, ingredients
        // are spent and CookLabPage opens. If the box is active, not already shown and not
        // playing, the box opens. If the recipe is not doable, the not-enough-fruits popup
        // appears. A doable recipe whose box is already shown or playing does nothing.
        if (Manager<StrawberryRecipesManager>.Get().RecipeIsDoable(activeRecipe.GetIngredients()))
        {
            if (!activeRecipe.button.box.gameObject.activeInHierarchy)
            {
                Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayGoodAction();
                Manager<StrawberryRecipesManager>.Get().UpdateIngredients(activeRecipes[recipeScroller.snapX].GetIngredients());
                Manager<StrawberryRecipesManager>.Get().SetCurrentRecipe(activeRecipes[recipeScroller.snapX]);
                Manager<UIManager>.Get().GoToPage("CookLabPage");
            }
            else if (!activeRecipe.IsAlreadyShown() && !activeRecipe.button.box.isPlaying)
            {
                Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayMagicBox();
                activeRecipe.button.OpenBox();
            }
        }
        else
        {
            Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayBadAction();
            Manager<UIRoot>.Get().ShowNotEnoughFruitsPopup();
        }
    }
    
    private void CakesLoaded()
    {
        InitCookBookPage();
    }

    /// <summary>
    /// Inits the cook book page.
    /// </summary>
	private void InitCookBookPage ()
    {
        // Reset so the first UpdateRecipes after a rebuild shows the snapped widget's branches.
        currentScrollerSnapX = -1;

		activeRecipes = Manager<StrawberryRecipesManager>.Get().GetRecipesList();
        lastViewedRecipeId = Manager<StrawberryRecipesManager>.Get().GetCurrentRecipeId();
        
        // Get the width of the popup plus the button choose
        float RECIPE_SIZE = uiRecipePrefab.transform.FindChild("CakePopupElements/PopupBG").GetComponent<UINineSlice>().width * UIManager.Instance.GetScaling(recipeScroller.transform.lossyScale, UILayoutAndScaling.ScalingType.YScaling).x;
        // Falls back to the last recipe when no name matches the last viewed id. If several match,
        // the last match wins.
        int fromRecipeIndex = activeRecipes.Count - 1;
	    recipeScroller.BeginAddElements();
	    for (int i = 0; i < activeRecipes.Count; i++)
	    {
            UICookBookRecipe recipe = ((GameObject) Instantiate(uiRecipePrefab)).GetComponent<UICookBookRecipe>();
            recipe.transform.FindChild("Cake/CakeButton").GetComponent<UIButton>().onReleaseEvent.AddTarget(gameObject, "Signal_OnCakeButtonRelease");
            recipe.AttachCake(activeRecipes[i]);
            recipe.FillIngredients();
            recipe.SetGlowVisiblity(Manager<StrawberryRecipesManager>.Get().RecipeIsDoable(activeRecipes[i].GetIngredients()));

            // Recipe i sits at x = -i × RECIPE_SIZE in scroller space. With a size of 6, recipe 2
            // sits at -12, so later recipes extend to the left.
            recipe.transform.position = recipeScroller.transform.TransformPoint(new Vector3(i * -RECIPE_SIZE, 0, 0));
            recipeScroller.AddElement(recipe.transform);
            activeRecipesObjects.Add(recipe);

            if (activeRecipes[i].name.Equals(lastViewedRecipeId))
                fromRecipeIndex = i;
        }

        recipeScroller.EndAddElements();

        // -> Manage last viewed cake
        if (lastViewedRecipeId.Equals(string.Empty))
            lastViewedRecipeId = activeRecipes[0].name;
        
        // The snap range 0..Count-1 and the spacing RECIPE_SIZE match the placement above, so
        // snapX equals the list index.
        recipeScroller.snapStartXInterval = 0;
        recipeScroller.snapEndXInterval = activeRecipes.Count - 1;
        recipeScroller.snapSpace = new Vector2(RECIPE_SIZE, 0);

        // Only on the first ever visit (persisted flag 0) does the page jump to slot 0 and ease to
        // the target slot with input disabled. The flag is then set to 1, so later visits snap
        // straight to the target.
        if(EncryptedPlayerPrefs.GetInt("alpha_show_cakes", 0) == 0)
        {
            // animate cakes bounce effect
            UIManager.Instance.disableInputs = true;
            recipeScroller.snapX = 0;
            recipeScroller.easeToSnapX(fromRecipeIndex);

            EncryptedPlayerPrefs.SetInt("alpha_show_cakes", 1);
        }
        else
            recipeScroller.snapX = fromRecipeIndex;

        lastOffsetPosition = recipeScroller.Offset;
        UpdateRecipes();
        
        StrawberryTutorialManager tutorialManager = Manager<StrawberryTutorialManager>.Get();
        // Under the first-time tutorial, UpdateTutorialStep is left to place the tutorial step,
        // and the back button is disabled.
        tutorialStepPlaced = !tutorialManager.firstTimeTutorial;
        backButton.State = tutorialManager.firstTimeTutorial ? UIButton.StateType.Disable : UIButton.StateType.Normal;
    }

    /// <summary>
    /// Updates the recipes.
    /// </summary>
	private void UpdateRecipes()
	{
		// Hides the branches of the previously centred widget and of every other widget, then
		// shows the centred one's and makes its recipe current. It does nothing with no recipes,
		// and snapX must lie within both lists.
		int currentSnapX = recipeScroller.snapX;
		
		if(activeRecipes.Count > 0)
        {
			if(currentScrollerSnapX != currentSnapX)
			{
				if(currentScrollerSnapX > -1)
				{
					activeRecipesObjects[currentScrollerSnapX].SetBranchesVisibility(false);
				}
				currentScrollerSnapX = recipeScroller.snapX;
			}
			
			for(int i = 0; i < activeRecipesObjects.Count; i++)
			{
				if(i == currentSnapX)
					continue;
				activeRecipesObjects[i].SetBranchesVisibility(false);
			}
			
			if(activeRecipesObjects[currentSnapX] != null)
			{
				activeRecipesObjects[currentSnapX].SetBranchesVisibility(true);
			}
			Manager<StrawberryRecipesManager>.Get().SetCurrentRecipe(activeRecipes[currentSnapX]);
		}
	}
    #region MonoBehaviour Members

    void Awake()
    {
        // Children are found by fixed hierarchy paths, so renaming them in the prefab breaks these
        // lookups.
        tfCoins = transform.FindChild("TopRightAnchor/CoinsElements/tfCoins").GetComponent<UITextField>();
        
	    recipeScroller    = gameObject.GetComponentInChildren<UIScroller>();
	    recipeFlower      = transform.FindChild("UpAnchor/Icons/flower_cookbook").gameObject;
        tutorialPlaceholder = transform.FindChild("TutorialPlaceholder");

        transform.FindChild("TopRightAnchor/CoinsElements/PlusButton").gameObject.SetActive(false);
        
        // The authored flower scale that the scale-in easing in Update grows toward.
        startFlowerScale = recipeFlower.transform.localScale;
        scale = 0;
        startScaleTime = -1;
    }


    /// <summary>
    /// Moved one snapSpace toward the scroller offset each time Update refreshes the recipes.
    /// </summary>
    protected Vector2 lastOffsetPosition = new Vector2();

    protected float flowerZRotation = 0;

    protected Vector3 startFlowerScale;

    protected float scale;
    protected float startScaleTime = -1;

    /// <summary>
    /// Previous-frame values, used to detect the end of a drag and the scroller becoming active.
    /// </summary>
    protected bool wasDragging = false;

    protected bool wasActive = false;
    /// <summary>
    /// Offset the scroller is held at once the tutorial step is placed.
    /// </summary>
    private Vector2 recipeScrollerOffset;

    // Update is called once per frame
    void Update()
    {
        UpdateTutorialStep();
        // Get screen proportions.
        int i = 0;
        // For example, with snapSpace.x = 6, scale_offset = 1/5.7 ≈ 0.175, so a widget 3 units off
        // centre gets a factor of about 0.53. max_dist = 9, so widgets more than one and a half
        // slots away are deactivated.
        float scale_offset = 1.0f / (recipeScroller.snapSpace.x * 0.95f);
        float max_dist = recipeScroller.snapSpace.x * 1.5f;
        foreach (UICookBookRecipe pr in activeRecipesObjects)
        {
            // Get the REAL position of the recipe
            float pos = recipeScroller.transform.InverseTransformPoint(pr.transform.position).x;
            float dist = Mathf.Abs(pos);
            
            bool active = pr.gameObject.activeInHierarchy;
            if (active && dist > max_dist)
            {
               pr.gameObject.SetActive(false);
               active = false;
            }
            if (!active && dist <= max_dist)
            {
                active = true;
                pr.gameObject.SetActive(true);
            }
            
            if (active)
            {
                // Compute how centered the recipe is
                bool boundary = (i == 0 || i == activeRecipesObjects.Count - 1);
                // The first and last widgets always get factor 0, whatever their distance.
                pr.CenterButtonsInScreen(boundary ? 0 : dist * scale_offset, pos);
            }
            
            i++;
        }
        if (!StrawberryRecipesManager.Instance.IsLoading() && currentScrollerSnapX > -1)
        {
           // While a slot is selected and nothing is loading, the flower takes the centred
           // widget's branch scale. The easing below overrides this only while startScaleTime is
           // above 0.
           recipeFlower.transform.localScale = activeRecipesObjects[currentScrollerSnapX].GetBranchesScale();
        }
        
        float totalTime = TimeManager.Instance.MasterSource.TotalTime;
        
       // Refreshes when a drag has settled onto a new snap slot, when a drag ends on the same
       // slot, or when the scroller turns active.
       if((!recipeScroller.IsDragging
          && ((recipeScroller.snapX != currentScrollerSnapX && recipeScroller.OffsetVelocity.sqrMagnitude < 200.0f) 
          || (wasDragging && recipeScroller.snapX == currentScrollerSnapX)))
          || (!wasActive && recipeScroller.gameObject.activeInHierarchy))
        {
            // Reached when a drag settles on a new slot at squared velocity under 200 (speed under
            // about 14.1), when a drag ends on the same slot, or when the scroller becomes active.
            // lastOffsetPosition then steps one slot toward the offset; with snapSpace 6 and
            // offset x 6, it moves from 0 to 6.
            UpdateRecipes();
            if(lastOffsetPosition.x < recipeScroller.Offset.x)
                lastOffsetPosition = lastOffsetPosition + recipeScroller.snapSpace;
            else
                lastOffsetPosition = lastOffsetPosition - recipeScroller.snapSpace;
        }

        // Stored after the check so that next frame can see the drag has ended.
        wasDragging = recipeScroller.IsDragging;

        wasActive = recipeScroller.gameObject.activeInHierarchy;

        
        if (recipeFlower.activeInHierarchy)
        {
            // Spins at 100 degrees per unit of master-time DeltaTime, so it follows that time
            // source rather than Unity's.
            flowerZRotation -= TimeManager.Instance.MasterSource.DeltaTime * 100;
            recipeFlower.transform.eulerAngles = new Vector3(0, 0, flowerZRotation);

            if (!recipeScroller.IsDragging)
            {
                if (startScaleTime > 0)
                {
                    // Eases from 0 to 1 over 0.4 time units. The result is clamped because the
                    // elapsed time keeps growing past 0.4.
                    scale = DALTETEC.Math.DALTETECEasing.EaseOutCubic(totalTime - startScaleTime, 0, 1, 0.4f);
                    scale = Mathf.Clamp01(scale);
    
                    recipeFlower.transform.localScale = startFlowerScale * scale;
                }
            }
        }
    }
    
    void LateUpdate()
    {
        // Debounces the loading widget. It appears after three consecutive loading frames (counter
        // above 2) and hides after three idle frames (counter below -2). Each change of state
        // first resets the counter to 0.
        if(StrawberryRecipesManager.Instance.IsLoading())
        {
            if(inCoroutineFrameCounter < 0)
                inCoroutineFrameCounter = 0;
            inCoroutineFrameCounter++;

            if(!loadingWidget.activeInHierarchy  &&
                inCoroutineFrameCounter > 2)
            {
                loadingWidget.SetActive(true);
                Animator anim = loadingWidget.GetComponent<Animator>();
                // Restarts the loop from time 0 and applies it at once, so the widget does not
                // show a stale pose on its first visible frame.
                anim.Play("strawberry_loading_anim", 0, 0);
                anim.Update(0);
            }
        }
        else
        {
            if(inCoroutineFrameCounter > 0)
                inCoroutineFrameCounter = 0;
            inCoroutineFrameCounter--;
                
            if(loadingWidget.activeSelf &&
                inCoroutineFrameCounter < -2)
                loadingWidget.SetActive(false);
        }
    }
    
    void OnAndroidBackButtonRelease()
    {
        // Uses the same guard as the on-screen button, so the tutorial's disabled back button also
        // blocks the hardware back key.
        if (backButton.gameObject.activeInHierarchy && backButton.State != UIButton.StateType.Disable)
        {
            Signal_OnBackButtonRelease(backButton);
        }
    }

    #endregion
}
