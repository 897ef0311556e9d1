using UnityEngine;

/// <summary>
/// Marks a page of the UIManager: the page is reached by its object's name and is sent OnShow and
/// OnHide.
/// </summary>
public class UIPage : MonoBehaviour
{
}
