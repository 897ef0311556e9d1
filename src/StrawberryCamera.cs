using UnityEngine;

/// <summary>
/// The camera that follows the run.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/StrawberryCamera")]
[RequireComponent(typeof(Camera))]
public class StrawberryCamera : MonoBehaviour
{
}
