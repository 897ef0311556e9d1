/*
 * Builds the cookbook category selection page. Awake creates four category buttons stacked
 * vertically in a scroller, and OnEnable sets each one locked or unlocked from the number of
 * unlocked fruits. Tapping an unlocked button sets the recipes manager's cookbook type from the
 * button's parent object name and opens CookBookPage. Tapping a locked one opens the unlock popup,
 * unless the first-time tutorial is running. The same index links the icon arrays, the three
 * string arrays and the "Category1".."Category4" names, so each array needs at least four entries
 * in matching order.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Strawberry Shortcake/UI/UICookCategoriesPage")]
public class UICookCategoriesPage : MonoBehaviour
{
	public GameObject  categoryButtonPrefab = null;

	public Sprite[] categoriesIcons   = null;
	public Sprite[] categoriesIconsGh = null;
	public UIButton backButton;
	

    protected UITextField tfCoins;

    private string[] pagesNames = { "cooklab_classscreen_cupcake_title",
                                    "cooklab_classscreen_cake_title",
                                    "cooklab_classscreen_icecream_title",
                                    "cooklab_classscreen_specialcake_title" };
    private string[] pagesDescrs = {"cooklab_classscreen_cupcake_descriptionnormal",
                                    "cooklab_classscreen_cake_descriptionnormal",
                                    "cooklab_classscreen_icecream_descriptionnormal",
                                    "cooklab_classscreen_specialcake_descriptionnormal"     
    };
    /// <summary>
    /// Entry 0 is empty; it is only used if the first category is locked, which happens when no
    /// fruit is unlocked.
    /// </summary>
    private string[] pagesLocked = {string.Empty,
                                        "cooklab_classscreen_cake_descriptionlocked",
                                        "cooklab_classscreen_icecream_descriptionlocked",
                                        "cooklab_classscreen_specialcake_descriptionlocked"     
    };
    private UIScroller          categoriesScroller  = null;
	private List<UICategoryButton> categoriesButtons   = new List<UICategoryButton>();

    #region MonoBehaviour Members
	/// <summary>
	/// Awake this instance.
	/// Tracking
	/// </summary>
	void Awake ()
    {       
        // Disable
        transform.FindChild("TopRightAnchor/CoinsElements/PlusButton").gameObject.SetActive(false);
        transform.FindChild("TopRightAnchor/CoinsElements").gameObject.SetActive(false);

        tfCoins     = transform.FindChild("TopRightAnchor/CoinsElements/tfCoins").GetComponent<UITextField>();
	
        // Add the button of the categories to a scroller.
        categoriesScroller = transform.FindChild("CategoriesScroller").GetComponent<UIScroller>();

		// Row height is the button's nine-slice height minus 0.15, times the Y scaling. For
		// example, a height of 2.15 at scaling 1 gives 2 units, placing button i at y = -2i.
		float CASE_SIZE = (categoryButtonPrefab.transform.FindChild("ChooseButton/Normal").GetComponent<UINineSlice>().height - 0.15f) * UIManager.Instance.GetScaling(categoriesScroller.transform.lossyScale, UILayoutAndScaling.ScalingType.YScaling).y;
		categoriesScroller.BeginAddElements();
		
		for (int i = 0; i < 4; i++)
		{
			UICategoryButton caseButton = ((GameObject)GameObject.Instantiate(categoryButtonPrefab)).GetComponent<UICategoryButton>();
			// The release handlers switch on this name through button.transform.parent, so the
			// buttons must stay direct children of this object.
			caseButton.name = "Category" + (i + 1);

			caseButton.SetIcon(categoriesIcons[i]);
			caseButton.SetIconGh(categoriesIconsGh[i]);
			// Starts locked; OnEnable applies the real state.
			caseButton.SetState(false, pagesNames[i], pagesLocked[i]);
            
			caseButton.button.onReleaseEvent.AddTarget(gameObject, "Signal_OnCategoryButtonRelease");
			caseButton.disabledButton.onReleaseEvent.AddTarget(gameObject, "Signal_OnDisabledButtonRelease");


            caseButton.transform.position = categoriesScroller.transform.TransformPoint(new Vector3(0, i * -CASE_SIZE, 0));
	        categoriesScroller.AddElement(caseButton.transform);
            
            UILayoutAndScaling uiLayoutAndScaling = caseButton.gameObject.AddComponent<UILayoutAndScaling>(); 
            uiLayoutAndScaling.scalingType = UILayoutAndScaling.ScalingType.YScaling;

	        categoriesButtons.Add(caseButton);
		}

        categoriesScroller.EndAddElements();
        
        // Snap range 0..3 matches the four buttons, and the view starts on the first.
        categoriesScroller.TotalArea = categoriesScroller.ScrollArea;
        categoriesScroller.snapStartYInterval = 0;
        categoriesScroller.snapEndYInterval = 3;
        categoriesScroller.snapY = 0;
    }
    
    /// <summary>
    /// Raises the enable event
    /// </summary>
    void OnEnable()
    {
        tfCoins.text     = StrawberryPersistentData.Instance.GetTotalCoins().ToString();

		int unlockedPages = Manager<StrawberryShopItemsManager>.Get().GetUnlockedFruitsNumber();

		for(int i = 0, c = categoriesButtons.Count; i < c; ++i)
		{
			// For example, with 2 unlocked fruits, categories 1 and 2 show their normal
			// descriptions and 3 and 4 show their locked text.
			bool unlocked = (i < unlockedPages);
			categoriesButtons[i].SetState( unlocked, pagesNames[i], unlocked? pagesDescrs[i]: pagesLocked[i]);
        }
	}
	
    void OnShow(UIPage page)
    {
		if(StrawberryOmniataManager.Instance != null)
			StrawberryOmniataManager.Instance.TrackUiMenu ("cookbook_categories");

		StrawberryTutorialManager tutorialManager = Manager<StrawberryTutorialManager>.Get();
		if(tutorialManager.firstTimeTutorial)
		{
			tutorialManager.StartTutorialAction(StrawberryTutorialManager.TutorialActions.TapCookbookCategory);
		}

        // The back button is disabled during the first-time tutorial, which also blocks the
        // Android back key.
        backButton.State = tutorialManager.firstTimeTutorial ? UIButton.StateType.Disable : UIButton.StateType.Normal;
	}
	
	void OnHide(UIPage page)
	{
		Manager<StrawberryTutorialManager>.Get().RemoveTutorialElements();
	}
    
	/// <summary>
	/// Signal_OnCategoryButtonRelease 
    /// Tracking
	/// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	void Signal_OnCategoryButtonRelease(UIButton button)
	{
        Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
        
        // An unknown name leaves the cookbook type unchanged, but CookBookPage still opens.
        switch(button.transform.parent.name)
        {
            case "Category1":
                Manager<StrawberryRecipesManager>.Get().SetCurrentCookbookType(StrawberryRecipesManager.CookbookTypes.CupCakes);                                   
                break;
            case "Category2":   

                Manager<StrawberryRecipesManager>.Get().SetCurrentCookbookType(StrawberryRecipesManager.CookbookTypes.Cakes);
                break;
            case "Category3":   

                Manager<StrawberryRecipesManager>.Get().SetCurrentCookbookType(StrawberryRecipesManager.CookbookTypes.IceCreams);
                break;
			case "Category4":   

                Manager<StrawberryRecipesManager>.Get().SetCurrentCookbookType(StrawberryRecipesManager.CookbookTypes.SuperCakes);
				break;
           
        }

        Manager<UIManager>.Get().GoToPage("CookBookPage");
	}


	/// <summary>
	/// Signal_OnDisabledButtonRelease 
    /// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	void Signal_OnDisabledButtonRelease(UIButton button)
	{
	    // During the tutorial, taps on locked categories are ignored, with no click sound.
	    if (Manager<StrawberryTutorialManager>.Get().firstTimeTutorial)
	            return;
        
        Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
        
        switch(button.transform.parent.name)
        {
            // The first category offers no unlock popup.
            case "Category1":
                // Nothing
                return;
            case "Category2":
            case "Category3":
            case "Category4":
                {
                    // Open shop popup.
                    Manager<UIRoot>.Get().ShowUnlockCharactersPopup();
                }
                break;
           
        }

	}
	
	void Signal_OnBackButtonRelease(UIButton button)
	{
		Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
		UIManager.Instance.GoBack();
	}

	/// <summary>
	/// Returns new Vector2 with the center of first cupcake button
	/// </summary>
	/// <returns>
	/// The first cupcake center in world information.
	/// </returns>
	public Vector2 GetCupcakeButtonPosition()
	{
		// Returns the first button's world position with z dropped, or zero if that button has
		// been destroyed.
		if(categoriesButtons[0] != null)
		{
			return categoriesButtons[0].button.transform.position;
		}
        return Vector2.zero;
	}
	#endregion

	#region Android back button
	void OnAndroidBackButtonRelease()
	{
		if (backButton.gameObject.activeInHierarchy && backButton.State != UIButton.StateType.Disable)
		{
			Signal_OnBackButtonRelease (backButton);
		}
	}
	#endregion
}
