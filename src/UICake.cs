using UnityEngine;

/// <summary>
/// A recipe's cake, made of UICakeParts; decorations are dropped on its parts' areas.
/// </summary>
[AddComponentMenu("Strawberry/UI/UICake")]
public class UICake : MonoBehaviour
{
	/// <summary>
	/// The cookbook card holding the cake.
	/// </summary>
	[System.NonSerialized]
	public UICookBookRecipe button;

	/// <summary>
	/// Draw order of the next decoration, shared by every pile.
	/// </summary>
	[System.NonSerialized]
	public int sortingOrderCounter;

	/// <summary>
	/// The decoration being dragged, if any.
	/// </summary>
	[System.NonSerialized]
	public UIDecoration takenDecoration;

	[System.NonSerialized]
	public StrawberryDataLoader.RecipeIngredient[] ingredients;

	protected UICakePart[] parts;

	void Awake()
	{
		parts = GetComponentsInChildren<UICakePart>(true);
		foreach (UICakeColors colors in GetComponentsInChildren<UICakeColors>(true))
		{
			colors.GetComponent<SpriteRenderer>().color = colors.colors[colors.defaultColorIndex];
		}
	}

	public StrawberryDataLoader.RecipeIngredient[] GetIngredients()
	{
		return ingredients;
	}

	/// <summary>
	/// Once shown, the cake is never boxed again.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		EncryptedPlayerPrefs.SetInt("cake_shown_" + name, 1);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsAlreadyShown()
	{
		return EncryptedPlayerPrefs.GetInt("cake_shown_" + name, 0) == 1;
	}

	public bool IsADecorationTaken()
	{
		return takenDecoration != null;
	}

	public bool IsInArea(Vector2 worldPoint)
	{
		foreach (UICakePart part in parts)
		{
			if (part.area.OverlapPoint(worldPoint))
			{
				return true;
			}
		}
		return false;
	}
}
