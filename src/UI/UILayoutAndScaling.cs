using UnityEngine;

/// <summary>
/// Scales the object once so the layout made for the reference resolution fits the screen.
/// </summary>
public class UILayoutAndScaling : MonoBehaviour
{
	public enum ScalingType
	{
		None,
		Fit,
		XScaling,
		YScaling
	}

	public ScalingType scalingType;

	// In Start, not Awake, so a scaling type set right after AddComponent is used.
	void Start()
	{
		Vector3 parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		transform.localScale = Vector3.Scale(transform.localScale, UIManager.Instance.GetScaling(parentScale, scalingType));
	}
}
