using UnityEngine;

/// <summary>
/// The player character's settings (ground layers, start scene length, extra gravity) and whether
/// it is on a rainbow bridge.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Player/StrawberryCharacter")]
public class StrawberryCharacter : MonoBehaviour
{
	public LayerMask groundMask;
	public float startSceneInterval;
	public float extraGravity;

	protected bool onRainbowBridge;
	protected Vector3 rainbowBridgeTangent;

	public bool IsOnRainbowBridge()
	{
		return onRainbowBridge;
	}

	public Vector3 GetRainbowBridgeTangent()
	{
		return rainbowBridgeTangent;
	}

	private void OnRainbowBridgeEnter(Vector3 tangent)
	{
		onRainbowBridge = true;
		rainbowBridgeTangent = tangent;
	}

	private void OnRainbowBridgeExit()
	{
		onRainbowBridge = false;
	}
}
