/*
 * Moves one pointer object to the spot the active UI page exposes for a tutorial step and shows
 * it; RemoveTutorialElements hides it again.
 */
using UnityEngine;

/// <summary>
/// The tutorials' state and the pointer that shows the player where to tap.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Managers/StrawberryTutorialManager")]
public class StrawberryTutorialManager : Manager<StrawberryTutorialManager>
{
	public enum TutorialActions
	{
		TapCookbookCategory,
		TapCookbookCake
	}

	public bool firstTimeTutorial;
	public bool cooklabTutorialActive;
	public GameObject pointer;

	public void StartTutorialAction(TutorialActions action)
	{
		// The active page must carry the page component the action reads, else GetComponent gives
		// null and the call throws.
		GameObject page = UIManager.Instance.ActivePage.gameObject;
		switch (action)
		{
		case TutorialActions.TapCookbookCategory:
			pointer.transform.position = page.GetComponent<UICookCategoriesPage>().GetCupcakeButtonPosition();
			break;
		case TutorialActions.TapCookbookCake:
			pointer.transform.position = page.GetComponent<UICookBook>().tutorialPlaceholder.position;
			break;
		}
		// Shown even for an action the switch doesn't handle, keeping its last position.
		pointer.SetActive(true);
	}

	public void RemoveTutorialElements()
	{
		pointer.SetActive(false);
	}
}
