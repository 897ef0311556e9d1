using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The recipes of the chosen cookbook type: loads their cakes over several frames, keeps the
/// current recipe and uses up the fruits a recipe needs.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Managers/StrawberryRecipesManager")]
public class StrawberryRecipesManager : Manager<StrawberryRecipesManager>
{
	public enum CookbookTypes
	{
		CupCakes,
		Cakes,
		IceCreams,
		SuperCakes
	}

	/// <summary>
	/// The cake made for each recipe, one prefab per cookbook type.
	/// </summary>
	public UICake[] cakePrefabs;

	[System.NonSerialized]
	public bool cakesLoaded;

	protected CookbookTypes currentCookbookType;
	protected List<UICake> cakes = new List<UICake>();
	protected bool isLoading;
	protected UICake currentRecipe;
	protected string[] currentRecipeIds = { string.Empty, string.Empty, string.Empty, string.Empty };

	public CookbookTypes GetCurrentCookbookType()
	{
		return currentCookbookType;
	}

	/// <summary>
	/// Cakes loaded for another type are unloaded.
	/// </summary>
	public void SetCurrentCookbookType(CookbookTypes type)
	{
		if (type != currentCookbookType && cakesLoaded)
		{
			StartUnloadCupcake();
		}
		currentCookbookType = type;
	}

	public bool IsLoading()
	{
		return isLoading;
	}

	public void StartLoadCakes()
	{
		StartCoroutine(LoadCakes());
	}

	/// <summary>
	/// One cake a frame; the active page gets CakesLoaded at the end.
	/// </summary>
	protected IEnumerator LoadCakes()
	{
		isLoading = true;
		// Handed over at the end: until CakesLoaded the page holds the unloaded, empty list.
		List<UICake> loaded = new List<UICake>();
		foreach (StrawberryDataLoader.Recipe recipe in StrawberryDataLoader.Instance.GetRecipes(currentCookbookType))
		{
			UICake cake = (UICake)Instantiate(cakePrefabs[(int)currentCookbookType]);
			cake.name = recipe.id;
			cake.ingredients = recipe.ingredients;
			cake.Hide();
			loaded.Add(cake);
			yield return null;
		}
		cakes = loaded;
		isLoading = false;
		cakesLoaded = true;
		UIManager.Instance.ActivePage.SendMessage("CakesLoaded", SendMessageOptions.DontRequireReceiver);
	}

	public void StartUnloadCupcake()
	{
		foreach (UICake cake in cakes)
		{
			Destroy(cake.gameObject);
		}
		// Emptied in place, as the page still holds this list.
		cakes.Clear();
		cakesLoaded = false;
	}

	public List<UICake> GetRecipesList()
	{
		return cakes;
	}

	public string GetCurrentRecipeId()
	{
		return currentRecipeIds[(int)currentCookbookType];
	}

	public UICake GetCurrentRecipe()
	{
		return currentRecipe;
	}

	public void SetCurrentRecipe(UICake cake)
	{
		currentRecipe = cake;
		currentRecipeIds[(int)currentCookbookType] = cake.name;
	}

	public bool RecipeIsDoable(StrawberryDataLoader.RecipeIngredient[] ingredients)
	{
		foreach (StrawberryDataLoader.RecipeIngredient ingredient in ingredients)
		{
			if (StrawberryPersistentData.Instance.GetFruitQuantity(ingredient.type) < ingredient.count)
			{
				return false;
			}
		}
		return true;
	}

	public void UpdateIngredients(StrawberryDataLoader.RecipeIngredient[] ingredients)
	{
		StrawberryPersistentData data = StrawberryPersistentData.Instance;
		foreach (StrawberryDataLoader.RecipeIngredient ingredient in ingredients)
		{
			data.SetFruitQuantity(ingredient.type, data.GetFruitQuantity(ingredient.type) - ingredient.count);
		}
	}
}
