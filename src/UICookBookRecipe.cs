/*
 * Drives one recipe card in the cookbook: a cake, a closed box that bounces idly until opened, two
 * grass branches that grow or shrink, the ingredient rows and fruit buttons that lead to the shop.
 * AttachCake places a cake under the placeholder with a per-cookbook scale and either shows it or
 * shows the box. OpenBox starts the box clip, which LateUpdate turns into a bounce-in of the cake
 * while inputs stay locked. SetBranchesVisibility starts an eased scale that Update advances, and
 * that shared scale also slides the fruit buttons in CenterButtonsInScreen. FillIngredients needs
 * an attached cake, since it reads the cake's ingredients.
 */
using UnityEngine;
using DALTETEC.Core;
using StrawberryShortcake.Shop;

[AddComponentMenu("Strawberry Shortcake/UI/UICookBookRecipe")]
public class UICookBookRecipe : MonoBehaviour
{
	/// <summary>
	/// Cached parts of one fruit shortcut button; buttonType is filled by FillIngredients and
	/// looked up when the button is released.
	/// </summary>
	public struct FruitButton
	{
		public GameObject			parent;
		public UIButton				fruitButton;
		public SpriteRenderer		buttonFruitSpriteRndr;
		public UITextField			buttonTextField;
		public FruitType			buttonType;
	}

	/// <summary>
	/// Cached parts of one ingredient row on the popup, which shows how many of a fruit the recipe
	/// needs.
	/// </summary>
	public struct PopupFruitElement
	{
		public FruitType			type;
		public GameObject			parent;
		public UITextField			textField;
		public SpriteRenderer		fruitSpriteRndr;
	}

	public UIButton						cakeButton;

	protected UICake      				currCake;
	protected GameObject				cakeGlow;

	protected GameObject[]				grassBranches			= new GameObject[2];
	protected FruitButton[]				fruitButtons			= new FruitButton[4];
	/// <summary>
	/// Read in Awake from the x positions of the first two fruit buttons.
	/// </summary>
	protected float						fruitButtonFirstDist,
										fruitButtonDistance;
	protected PopupFruitElement[]		fruitElement			= new PopupFruitElement[4];
	protected Vector3 					branchesStartScale0,
										branchesStartScale1;
	/// <summary>
	/// Time the branch tween started, taken from the master time source; -1 until a tween starts.
	/// </summary>
	protected float						startBranchesScaleTime	= -1;
	protected float						startBranchesScale;

	protected bool						scaleUp					= false;
	protected bool						scaleDown				= false;

	/// <summary>
	/// Parent of all fruit buttons; it slides between a lowered and a raised local position.
	/// </summary>
	protected Transform					fruitButtonsContainer;
	protected Vector3					fruitButtonsContainerLocPos;
	protected Vector3					fruitButtonsContainerLocPosDown;
	/// <summary>
	/// Authored positions captured in Awake so each layout starts from them.
	/// </summary>
	protected Vector3					fruitButtonsContainerStartLocPos,
										fruitElementStartLocPos;

	public Animation					box;

	protected Transform					placeholder;

	/// <summary>
	/// Idle bounces of the closed box are spaced around 2.4 seconds, the midpoint of 1.6 and 3.2,
	/// and each lasts 0.75 seconds split into two halves of 0.375.
	/// </summary>
	const float							kBoxBounceDtMin	= 1.6f;
	const float							kBoxBounceDtMax	= 3.2f;
	const float							kBoxBounceDtMid	= (kBoxBounceDtMin + kBoxBounceDtMax) * 0.5f;
	const float							kBoxBounceDuration = 0.75f;
	const float							kHalfBoxBounceDuration = kBoxBounceDuration * 0.5f;

	/// <summary>
	/// Last normalized time of the opening clip; a value above zero tells LateUpdate an opening
	/// still has to be finished.
	/// </summary>
	protected float						boxPrevAnimTime	= -1;
	protected float						boxNextBounceTime = -1;
	protected float						boxBounceEndTime = 0;
	/// <summary>
	/// Counts scheduled idle bounces and stretches the spacing between them; -1 before the box is
	/// first shown.
	/// </summary>
	protected int						boxBounceCounter = -1;

	protected bool						branchesVisible;

	/// <summary>
	/// Branch growth progress in 0..1, also used to place the fruit buttons between lowered and
	/// raised.
	/// </summary>
	protected float						scale;

	/// <summary>
	/// A t of 1 or more hides the button container and lower values show it, but the position
	/// follows the branch scale rather than t. Scale 0.5, for example, puts the container 1.25
	/// units below raised, and signedOffset then moves it left.
	/// </summary>
	public void		CenterButtonsInScreen (float t, float signedOffset)
	{
		if (t >= 1)
		{
			if (fruitButtonsContainer.gameObject.activeInHierarchy)
			{
				fruitButtonsContainer.gameObject.SetActive(false);
			}
		}
		else if (! fruitButtonsContainer.gameObject.activeInHierarchy)
		{
			fruitButtonsContainer.gameObject.SetActive(true);
		}

		Vector3 pos = Vector3.Lerp(fruitButtonsContainerLocPosDown, fruitButtonsContainerLocPos, scale);
		pos.x -= signedOffset;
		fruitButtonsContainer.localPosition = pos;
	}

	//	== ACCESSORS

	public UICake	GetCurrentCake ()
	{
		return currCake;
	}

	public void AttachCake (UICake cake)
	{
		// Only one cake at a time, so DetachCake must run before another attach.
		Asserts.Assert( null == currCake );
			
		// The 0.4 default applies to any cookbook type not listed below.
		float cakeScale = 0.4f;
		float cakeOffsetY = 0;
		
		switch (Manager<StrawberryRecipesManager>.Get().GetCurrentCookbookType())
		{
		case StrawberryRecipesManager.CookbookTypes.CupCakes:
			cakeScale = 0.43f;
			break;
		case StrawberryRecipesManager.CookbookTypes.Cakes:
			cakeScale = 0.47f;
			break;
		case StrawberryRecipesManager.CookbookTypes.IceCreams:
			cakeScale = 0.46f;
			break;
		case StrawberryRecipesManager.CookbookTypes.SuperCakes:
			cakeScale = 0.414f;
			cakeOffsetY = -0.1f;
			break;
		}
		
		// The cake is parented under the placeholder that OpenBox later grows from zero.
		cake.transform.parent = transform.FindChild("Cake/CakePlaceholder");
		cake.transform.localScale = Vector3.one * cakeScale;
		cake.transform.localPosition = Vector3.zero + (new Vector3(0, cakeOffsetY, 0));
		currCake = cake;
		// Back-reference from the cake to this card; DetachCake clears it.
		currCake.button = this;
		
		if (cake.IsAlreadyShown())
		{
			currCake.Show();
			box.gameObject.SetActive(false);
		}
		else
		{
			currCake.Hide();
			box.gameObject.SetActive(true);

			// Play, Rewind, Sample and Stop pose the box at its first frame without letting the
			// clip run.
			box.Play();
			box.Rewind();
			box.Sample();
			box.Stop();

			boxBounceCounter = 0;
			// The first idle bounce starts within 1.6 seconds of attaching.
			boxNextBounceTime = TimeManager.time + Random.Range(0, kBoxBounceDtMin);
			boxBounceEndTime = 0;
		}
	}

	public void DetachCake ()
	{
		Asserts.Assert( null != currCake );
			
		currCake.transform.parent = null;
		currCake.button = null;
		currCake = null;
	}
	
	public void OpenBox ()
	{
		// The placeholder starts at zero scale so LateUpdate can grow the cake in while the box
		// clip plays; inputs stay disabled until the clip ends.
		placeholder = transform.FindChild("Cake/CakePlaceholder");
		placeholder.localScale = Vector3.zero;
		currCake.Show();
		box.Play();
		boxPrevAnimTime = 0;
		UIManager.Instance.disableInputs = true;
	}

	public void SetBranchesVisibility (bool v)
	{
		for (int i=0 ; i<grassBranches.Length; i++)
		{
			grassBranches[i].SetActive(v);
		}

		// Tweens start only on a real change, so setting the same value again leaves a running
		// tween alone.
		if (branchesVisible && !v) HaveToScaleDown();
		if (!branchesVisible && v) HaveToScaleUp();

		branchesVisible = v;
	}

	protected void HaveToScaleDown ()
	{
		scaleDown = true;
		scaleUp = false;

		// Starting from the current scale lets a reversal in mid-tween continue from where it is.
		startBranchesScaleTime = TimeManager.Instance.MasterSource.TotalTime;
		startBranchesScale = scale;
	}

	protected void HaveToScaleUp ()
	{
		scaleUp = true;
		scaleDown = false;

		startBranchesScaleTime = TimeManager.Instance.MasterSource.TotalTime;
		startBranchesScale = scale;

		Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayRecipeBranches();
	}

	public Vector3 GetBranchesScale ()
	{
		// Only the left branch is read, as both are scaled by the same factor.
		return grassBranches[0].transform.localScale;
	}

	public void SetGlowVisiblity (bool v)
	{
		cakeGlow.SetActive(v);
	}

	public void FillIngredients ()
	{
		// Four rows exist, so ingredients past the fourth are not shown.
		StrawberryDataLoader.RecipeIngredient[]			ing = currCake.GetIngredients();

		for (int i=0 ; i<fruitElement.Length ; i++)
		{
			fruitElement[i].parent.SetActive(true);
			fruitButtons[i].parent.SetActive(true);

			// Rows past the ingredient count are hidden along with their buttons.
			if (i < ing.Length)
			{
				StrawberryDataLoader.RecipeIngredient 	item = ing[i];
				Sprite 									s = Manager<UIDatas>.Get().GetFruitSprite(item.type);

				// == PARTE PRINCIPALE DELLA PAGINA
				fruitElement[i].fruitSpriteRndr.sprite = s;
				fruitElement[i].textField.text = item.count.ToString();
				fruitElement[i].type = item.type;

				Color	oldcolor = fruitElement[i].textField.color;
				int	hasfruit = StrawberryPersistentData.Instance.GetFruitQuantity(item.type);
				// The needed count is fully opaque when the player owns at least that many, else
				// half transparent; needing 3 with 2 owned gives alpha 0.5.
				bool	showcolor = hasfruit >= item.count;
				fruitElement[i].textField.color = showcolor ? new Color(oldcolor.r, oldcolor.g, oldcolor.b, 1) : new Color(oldcolor.r, oldcolor.g, oldcolor.b, 0.5f);
				
				fruitElement[i].textField.ApplyParameters();

				// == COMANDI DI SELEZIONE DELLA FRUTTA
				fruitButtons[i].buttonFruitSpriteRndr.sprite = s;
				// The button shows the owned quantity, while the row shows the needed one.
				fruitButtons[i].buttonTextField.text = StrawberryPersistentData.Instance.GetFruitQuantity(item.type).ToString();
				fruitButtons[i].buttonType = item.type;
			}
			else
			{
				fruitElement[i].parent.SetActive(false);
				fruitButtons[i].parent.SetActive(false);
			}
		}

		SetElementsPositions(ing.Length);

		// Buttons start lowered with scale 0, so they rise only as the branches grow.
		fruitButtonsContainer.localPosition = fruitButtonsContainerLocPosDown;
		scale = 0;
	}

	private void SetElementsPositions (int numButtons)
	{
		// Horizontal Fit scaling sets the single-ingredient button offset.
		float scaling = UIManager.Instance.GetScaling(UILayoutAndScaling.ScalingType.Fit).x;

		// Each layout starts from the positions read in Awake, so a refill does not build on the last.
		fruitButtonsContainer.localPosition = fruitButtonsContainerStartLocPos;
		fruitElement[0].parent.transform.localPosition = fruitElementStartLocPos;

		switch (numButtons)
		{
		// With one ingredient, the row moves to x 0.4, halfway between rows 1 and 2, and the
		// button container moves to x 1.2 times the scaling. Two to four ingredients keep the
		// authored layout.
		case 1:
			// CENTER ELEMENT 0
			fruitElement[0].parent.transform.localPosition = new Vector3(0.4f, fruitElement[0].parent.transform.localPosition.y + ((fruitElement[1].parent.transform.localPosition.y - fruitElement[0].parent.transform.localPosition.y) * 0.5f));
			fruitButtons[0].parent.transform.parent.localPosition = new Vector3(1.2f * scaling, fruitButtons[0].parent.transform.parent.localPosition.y);
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		}

		// Raised and lowered positions are recomputed from the final layout, so later sliding uses
		// the new spot.
		fruitButtonsContainerLocPos = fruitButtonsContainer.localPosition;
		fruitButtonsContainerLocPosDown = fruitButtonsContainerLocPos - Vector3.up * 2.5f;
	}

	protected FruitType	GetFruitTypeFromButton (UIButton button)
	{
		for (int i=0 ; i<fruitButtons.Length ; i++)
		{
			if (fruitButtons[i].fruitButton == button)
			{
				return fruitButtons[i].buttonType;
			}
		}

		// Strawberry is returned when the button is not one of the four.
		return FruitType.Strawberry;
	}

	// ==== SIGNALS

	void Signal_OnFruitButtonRelease (UIButton button)
	{
		// SOUND FEEDBACK
		Manager<UIRoot>.Get().GetComponent<StrawberryInterfaceSounds>().PlayClick();
		// The shop tab and fruit box index are set before GoToPage. wantedFruitType is written
		// after it, on the page that is then active.
		Manager<UIDatas>.Get().wantedShopPage = UIShopPage.ShopType.Fruit;
		Manager<StrawberryShopItemsManager>.Get().SetWantedFruitBoxesIndex(GetFruitTypeFromButton(button));
		Manager<UIManager>.Get().GoToPage("ShopPage");
		Manager<UIManager>.Get().ActivePage.GetComponent<UIShopPage>().wantedFruitType = GetFruitTypeFromButton(button);
	}

	// UNITY METHODS

	void Awake ()
	{
		cakeGlow = transform.FindChild("Cake/glow_cupcake").gameObject;
		
		grassBranches[0] = transform.FindChild("CakePopupElements/PopupBG/branch_left").gameObject;
		grassBranches[1] = transform.FindChild("CakePopupElements/PopupBG/branch_right").gameObject;
		branchesStartScale0 = grassBranches[0].transform.localScale;
		branchesStartScale1 = grassBranches[1].transform.localScale;
		
		startBranchesScaleTime = -1.0F;
		
		// Exactly four rows and four buttons, numbered 1 to 4, are expected as children.
		for (int i=0 ; i<4 ; i++)
		{
			string path = "CakePopupElements/FruitElement" + (i + 1);
			
			// BACK POPUP
			fruitElement[i] = new PopupFruitElement();
			
			fruitElement[i].parent = transform.FindChild(path).gameObject;
			fruitElement[i].fruitSpriteRndr = transform.FindChild(path + "/FruitPlaceholder").GetComponent<SpriteRenderer>();
			fruitElement[i].textField = transform.FindChild(path + "/FruitText").GetComponent<UITextField>();
			
			// FRUIT BUTTONS
			path = "FruitButtons/FruitButtonElement" + (i + 1);
			
			fruitButtons[i] = new FruitButton();
			
			fruitButtons[i].parent = transform.FindChild(path).gameObject;
			fruitButtons[i].fruitButton = transform.FindChild(path + "/PlusButton").GetComponent<UIButton>();
			fruitButtons[i].buttonFruitSpriteRndr = transform.FindChild(path + "/FruitPlaceholder").GetComponent<SpriteRenderer>();
			fruitButtons[i].buttonTextField = transform.FindChild(path + "/FruitText").GetComponent<UITextField>();
		}
		
		fruitButtonFirstDist = fruitButtons[0].parent.transform.localPosition.x;
		fruitButtonDistance = Mathf.Abs(fruitButtons[1].parent.transform.localPosition.x - fruitButtons[0].parent.transform.localPosition.x);

		// The container is the first fruit button's parent.
		fruitButtonsContainer = fruitButtons[0].parent.transform.parent;

		fruitButtonsContainerLocPos = fruitButtonsContainer.localPosition;
		fruitButtonsContainerLocPosDown = fruitButtonsContainerLocPos - Vector3.up * 2.5f;
		// Kept separately because the two fields above are overwritten by each layout.
		fruitButtonsContainerStartLocPos = fruitButtonsContainerLocPos;
		fruitElementStartLocPos = fruitElement[0].parent.transform.localPosition;
	}

	void OnEnable ()
	{
		// the boxBounceCounter and boxNextBounceTime values are useful when cookbook changes with the same instance in use
		if(box.gameObject.activeSelf)
		{
			boxBounceCounter = 0;
			// On re-enable with the box showing, the schedule restarts with the next bounce
			// between 0.8 seconds ago and 0.8 seconds from now; a past time bounces at once.
			boxNextBounceTime = TimeManager.time + Random.Range(kBoxBounceDtMin - kBoxBounceDtMid, kBoxBounceDtMax - kBoxBounceDtMid);
			boxBounceEndTime = 0;
		}
	}

	void Update ()
	{
		float now = TimeManager.Instance.MasterSource.TotalTime;

		if (scaleUp)
		{	
			// The flag clears once the eased value reaches 1, and clamping keeps the branch scale
			// within 0..1.
			scale = DALTETEC.Math.DALTETECEasing.EaseOutCubic(now - startBranchesScaleTime, startBranchesScale, 1, 0.8f);
			
			if (scale >= 1.0F)
			{
				scaleUp = false;
			}

			scale = Mathf.Clamp01(scale);

			grassBranches[0].transform.localScale = branchesStartScale0 * scale;
			grassBranches[1].transform.localScale = branchesStartScale1 * scale;
		}
		
		if (scaleDown)
		{
			// Shrinking uses a shorter 0.3 duration and stops once the value reaches 0.
			scale = DALTETEC.Math.DALTETECEasing.EaseOutCubic(now - startBranchesScaleTime, startBranchesScale, -1, 0.3f);
			
			if (scale <= 0.0F)
			{
				scaleDown = false;
			}

			scale = Mathf.Clamp01(scale);

			grassBranches[0].transform.localScale = branchesStartScale0 * scale;
			grassBranches[1].transform.localScale = branchesStartScale1 * scale;
		}
	}
	
	void LateUpdate()
	{
		// While the opening clip plays, the cake placeholder bounces in following the clip's
		// normalized time, and inputs stay blocked.
		if (box.isPlaying)
		{
			float normalizedTime = box[box.clip.name].normalizedTime;
			placeholder.localScale = Vector3.one * DALTETEC.Math.DALTETECEasing.EaseOutBounce(normalizedTime, 0.0f, 1.0f, 1.0f);
			boxPrevAnimTime = normalizedTime;
			UIManager.Instance.disableInputs = true;
		}
		else if (boxPrevAnimTime > 0)
		{
			placeholder.localScale = Vector3.one;
			placeholder = null;
			boxPrevAnimTime = -1.0f;
			UIManager.Instance.disableInputs = false;
			box.gameObject.SetActive(false);
		}
		else if (box.gameObject.activeInHierarchy)
		{
			float dt, now = TimeManager.time;
			
			dt = now - boxNextBounceTime;
			if (dt >= 0)
			{
				boxBounceEndTime = boxNextBounceTime + kBoxBounceDuration;
				// The next bounce is the previous time plus 2.4 times the raised counter, plus up
				// to 0.8 seconds either way. So gaps grow: about 2.4 seconds after the first, then
				// 4.8, then 7.2.
				boxNextBounceTime = boxNextBounceTime + (kBoxBounceDtMid * (++boxBounceCounter)) + Random.Range(kBoxBounceDtMin - kBoxBounceDtMid, kBoxBounceDtMax - kBoxBounceDtMid);
			}
			
			dt = boxBounceEndTime - now;
			if (dt > 0)
			{
				// dt becomes time since the bounce began. The first 0.375 seconds use a back ease
				// with start 1.0 and change 0.2, and the second half a bounce ease with start 1.2
				// and change -0.2.
				dt = kBoxBounceDuration - dt;
				if (dt >= kHalfBoxBounceDuration)
				{
					box.transform.localScale = Vector3.one * DALTETEC.Math.DALTETECEasing.EaseOutBounce(dt - kHalfBoxBounceDuration, 1.2f, -0.2f, kHalfBoxBounceDuration);
				}
				else
				{
					box.transform.localScale = Vector3.one * DALTETEC.Math.DALTETECEasing.EaseInBack(dt, 1.0f, 0.2f, kHalfBoxBounceDuration);
				}
			}
			else
			{
				box.transform.localScale = Vector3.one;
			}
		}
	}
}
