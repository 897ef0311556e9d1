using UnityEngine;

/// <summary>
/// Marks a popup of the UIManager: the popup is pushed by its object's name and takes the input
/// while it is in front.
/// </summary>
public class UIPopup : MonoBehaviour
{
}
