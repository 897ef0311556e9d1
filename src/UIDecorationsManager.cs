using UnityEngine;
using DALTETEC.Sin;

/// <summary>
/// The cook lab's decorating: shows the current recipe's cake, hands it to the enabled piles and
/// updates them every frame.
/// </summary>
[AddComponentMenu("UI/UIDecorationsManager")]
public class UIDecorationsManager : Manager<UIDecorationsManager>
{
	public Transform cakePlaceholder;

	protected IntrusiveList<UIDecorationPool> piles = new IntrusiveList<UIDecorationPool>();
	protected UICake cake;

	void OnEnable()
	{
		cake = StrawberryRecipesManager.Instance.GetCurrentRecipe();
		cake.transform.parent = cakePlaceholder;
		cake.transform.localPosition = Vector3.zero;
		cake.transform.localScale = Vector3.one;
		cake.Show();
	}

	public void AddDecorations(UIDecorationPool pile)
	{
		piles.Add(pile);
		pile.SetCake(cake);
	}

	public void RemoveDecorations(UIDecorationPool pile)
	{
		piles.Remove(pile);
	}

	void Update()
	{
		for (UIDecorationPool pile = piles.Head; pile != null; pile = pile.next)
		{
			pile.UpdateDecorations();
		}
	}
}
