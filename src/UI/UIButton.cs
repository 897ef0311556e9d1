using UnityEngine;
using DALTETEC.Core;

/// <summary>
/// A button pressed through its BoxCollider2D by the UIManager's input. The children named
/// "Normal", "Pressed" and "Disabled" show the current state; "Normal" stands in for a missing one.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class UIButton : MonoBehaviour
{
	public enum StateType
	{
		Normal,
		Pressed,
		Disabled,
		Disable = Disabled
	}

	public Signal onPressedEvent = Signal.Create<UIButton>();
	public Signal onReleaseEvent = Signal.Create<UIButton>();
	public Signal onReleaseOutsideEvent = Signal.Create<UIButton>();
	public Signal onEnableEvent = Signal.Create<UIButton>();
	public Signal onDisableEvent = Signal.Create<UIButton>();

	/// <summary>
	/// Screen position of the touch holding the button.
	/// </summary>
	public Vector3 mouseOrTouchPosition;
	public int touchFingerId;

	[SerializeField]
	private StateType state = StateType.Normal;

	/// <summary>
	/// Entering Disabled sends onDisableEvent, leaving it sends onEnableEvent.
	/// </summary>
	public StateType State
	{
		get { return state; }
		set
		{
			if (state == value)
				return;

			StateType previous = state;
			state = value;
			ShowState();

			if (value == StateType.Disabled)
				onDisableEvent.Invoke(this);
			else if (previous == StateType.Disabled)
				onEnableEvent.Invoke(this);
		}
	}

	void Awake()
	{
		ShowState();
	}

	void ShowState()
	{
		Transform normal = transform.FindChild("Normal");
		Transform pressed = transform.FindChild("Pressed");
		Transform disabled = transform.FindChild("Disabled");
		Transform shown = state == StateType.Pressed ? pressed : state == StateType.Disabled ? disabled : normal;
		if (shown == null)
			shown = normal;

		if (normal != null) normal.gameObject.SetActive(normal == shown);
		if (pressed != null) pressed.gameObject.SetActive(pressed == shown);
		if (disabled != null) disabled.gameObject.SetActive(disabled == shown);
	}

	// Input from the UIManager.

	internal void Press()
	{
		State = StateType.Pressed;
		onPressedEvent.Invoke(this);
	}

	internal void Release(bool inside)
	{
		// A button disabled while held takes no release.
		if (state != StateType.Pressed)
			return;

		State = StateType.Normal;
		(inside ? onReleaseEvent : onReleaseOutsideEvent).Invoke(this);
	}

	/// <summary>
	/// Drops the press without an event, as when the touch turns into a scroller drag.
	/// </summary>
	internal void Cancel()
	{
		if (state == StateType.Pressed)
			State = StateType.Normal;
	}
}
