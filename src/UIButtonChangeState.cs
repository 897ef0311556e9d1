/*
 * Swaps between a normal and a disabled icon to match the UIButton on the same object. Awake sets
 * the icons from the button's current state, then subscribes to the button's enable and disable
 * events by method name so later state changes flip them.
 */
using UnityEngine;

[AddComponentMenu("Strawberry Shortcake/UI/UIButtonChangeState")]
public class UIButtonChangeState : MonoBehaviour
{
	public GameObject	normalIcon;
	public GameObject	disabledIcon;
	
	void Awake ()
	{
		UIButton	button = gameObject.GetComponent<UIButton>();
		
		if (button.State == UIButton.StateType.Disabled)
		{
			normalIcon.SetActive(false);
			disabledIcon.SetActive(true);
		}
		else
		{
			normalIcon.SetActive(true);
			disabledIcon.SetActive(false);
		}
		
		button.onEnableEvent.AddTarget(gameObject, "Signal_OnButtonEnabled");
		button.onDisableEvent.AddTarget(gameObject, "Signal_OnButtonDisabled");
	}
	
	void Signal_OnButtonEnabled (UIButton button)
	{
		normalIcon.SetActive(true);
		disabledIcon.SetActive(false);
	}
	
	void Signal_OnButtonDisabled (UIButton button)
	{
		normalIcon.SetActive(false);
		disabledIcon.SetActive(true);
	}
}
