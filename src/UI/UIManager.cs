using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the interface: shows one page at a time with a history for going back, stacks popups over
/// it, scales layouts to the screen and sends the touch input to the buttons and scrollers of the
/// front popup, or else of the page. Pages and popups are the UIPage and UIPopup objects under it,
/// reached by name.
/// </summary>
public class UIManager : Manager<UIManager>
{
	// Screen pixels a touch moves before a scroller under it takes over from the button.
	const float kDragThreshold = 10;

	public Camera UICamera;
	public string startPage;
	public Vector2 referenceResolution = new Vector2(640, 960);

	/// <summary>
	/// Ignores new touches and the back key; a touch already held still moves and releases.
	/// </summary>
	public bool disableInputs;

	private Dictionary<string, UIPage> pages = new Dictionary<string, UIPage>();
	private Dictionary<string, UIPopup> popups = new Dictionary<string, UIPopup>();
	private Stack<UIPage> history = new Stack<UIPage>();
	private List<UIPopup> popupStack = new List<UIPopup>();
	private UIPage activePage;

	private UIButton pressedButton;
	private UIScroller touchedScroller;
	private Vector3 pressPosition;
	private Vector3 lastWorldPosition;

	public UIPage ActivePage { get { return activePage; } }

	public string ActivePageName { get { return activePage == null ? null : activePage.name; } }

	/// <summary>
	/// The popup on top of the stack while its object is active, else null.
	/// </summary>
	public UIPopup FrontPopup
	{
		get
		{
			if (popupStack.Count == 0)
				return null;
			UIPopup popup = popupStack[popupStack.Count - 1];
			return popup.gameObject.activeInHierarchy ? popup : null;
		}
	}

	void Awake()
	{
		base.Awake();

		foreach (UIPage page in GetComponentsInChildren<UIPage>(true))
		{
			pages[page.name] = page;
			page.gameObject.SetActive(false);
		}
		foreach (UIPopup popup in GetComponentsInChildren<UIPopup>(true))
		{
			popups[popup.name] = popup;
			popup.gameObject.SetActive(false);
		}
	}

	void Start()
	{
		GoToPage(startPage);
	}

	// == PAGES

	public void GoToPage(string name)
	{
		if (activePage != null)
			history.Push(activePage);
		ShowPage(pages[name]);
	}

	public void GoBack()
	{
		if (history.Count > 0)
			ShowPage(history.Pop());
	}

	// Hides the current page; ActivePage is the new one before it activates and gets OnShow.
	void ShowPage(UIPage page)
	{
		if (activePage != null)
		{
			activePage.SendMessage("OnHide", activePage, SendMessageOptions.DontRequireReceiver);
			activePage.gameObject.SetActive(false);
		}
		activePage = page;
		page.gameObject.SetActive(true);
		page.SendMessage("OnShow", page, SendMessageOptions.DontRequireReceiver);
	}

	// == POPUPS

	public void PushPopup(string name)
	{
		UIPopup popup = popups[name];
		popupStack.Remove(popup);
		popupStack.Add(popup);
		popup.gameObject.SetActive(true);
		popup.SendMessage("OnShow", popup, SendMessageOptions.DontRequireReceiver);
	}

	public void PopPopup()
	{
		UIPopup popup = popupStack[popupStack.Count - 1];
		popupStack.RemoveAt(popupStack.Count - 1);
		popup.SendMessage("OnHide", popup, SendMessageOptions.DontRequireReceiver);
		popup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves a stacked popup to the top and shows it; false when it is not in the stack.
	/// </summary>
	public bool BringPopupToFront(string name)
	{
		int index = popupStack.FindIndex(p => p.name == name);
		if (index < 0)
			return false;

		UIPopup popup = popupStack[index];
		popupStack.RemoveAt(index);
		popupStack.Add(popup);
		popup.gameObject.SetActive(true);
		return true;
	}

	// == SCALING

	/// <summary>
	/// The scale that fits the reference resolution to the screen.
	/// </summary>
	public Vector3 GetScaling(UILayoutAndScaling.ScalingType type)
	{
		float x = Screen.width / referenceResolution.x;
		float y = Screen.height / referenceResolution.y;
		switch (type)
		{
		case UILayoutAndScaling.ScalingType.Fit:
			return Vector3.one * Mathf.Min(x, y);
		case UILayoutAndScaling.ScalingType.XScaling:
			return Vector3.one * x;
		case UILayoutAndScaling.ScalingType.YScaling:
			return Vector3.one * y;
		}
		return Vector3.one;
	}

	/// <summary>
	/// The same scale in the local space of a parent with this lossy scale.
	/// </summary>
	public Vector3 GetScaling(Vector3 lossyScale, UILayoutAndScaling.ScalingType type)
	{
		Vector3 scaling = GetScaling(type);
		return new Vector3(scaling.x / lossyScale.x, scaling.y / lossyScale.y, scaling.z / lossyScale.z);
	}

	// == INPUT

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !disableInputs)
		{
			activePage.SendMessage("OnAndroidBackButtonRelease", SendMessageOptions.DontRequireReceiver);
		}

		Vector3 screenPosition = Input.mousePosition;
		Vector3 worldPosition = UICamera.ScreenToWorldPoint(screenPosition);

		if (Input.GetMouseButtonDown(0) && !disableInputs)
			Press(screenPosition, worldPosition);
		if (Input.GetMouseButton(0))
			Hold(screenPosition, worldPosition);
		if (Input.GetMouseButtonUp(0))
			Release(worldPosition);

		lastWorldPosition = worldPosition;
	}

	void Press(Vector3 screenPosition, Vector3 worldPosition)
	{
		Component root = FrontPopup;
		if (root == null)
			root = activePage;

		// The last hit in hierarchy order is the one drawn on top.
		pressedButton = null;
		foreach (UIButton button in root.GetComponentsInChildren<UIButton>())
		{
			if (button.State != UIButton.StateType.Disabled && button.GetComponent<BoxCollider2D>().OverlapPoint(worldPosition))
				pressedButton = button;
		}

		touchedScroller = null;
		foreach (UIScroller scroller in root.GetComponentsInChildren<UIScroller>())
		{
			if (scroller.IsUnder(worldPosition))
				touchedScroller = scroller;
		}

		pressPosition = screenPosition;
		if (pressedButton != null)
		{
			pressedButton.mouseOrTouchPosition = screenPosition;
			pressedButton.touchFingerId = 0;
			pressedButton.Press();
		}
	}

	void Hold(Vector3 screenPosition, Vector3 worldPosition)
	{
		if (pressedButton != null)
			pressedButton.mouseOrTouchPosition = screenPosition;

		if (touchedScroller == null)
			return;

		if (!touchedScroller.IsDragging && (screenPosition - pressPosition).magnitude > kDragThreshold)
		{
			if (pressedButton != null)
				pressedButton.Cancel();
			pressedButton = null;
			touchedScroller.BeginDrag();
		}
		if (touchedScroller.IsDragging)
		{
			Transform t = touchedScroller.transform;
			touchedScroller.Drag(t.InverseTransformPoint(worldPosition) - t.InverseTransformPoint(lastWorldPosition));
		}
	}

	void Release(Vector3 worldPosition)
	{
		// Cleared first: the release may change the page.
		UIButton button = pressedButton;
		pressedButton = null;
		if (button != null)
			button.Release(button.GetComponent<BoxCollider2D>().OverlapPoint(worldPosition));

		if (touchedScroller != null && touchedScroller.IsDragging)
			touchedScroller.EndDrag();
		touchedScroller = null;
	}
}
