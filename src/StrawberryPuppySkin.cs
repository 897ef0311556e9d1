/*
 * Reparents the skin under the player's puppy and zeroes its local position and rotation so it
 * sits at the puppy's origin.
 */
using UnityEngine;

/// <summary>
/// A skin the puppy wears.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Puppy/StrawberryPuppySkin")]
[RequireComponent(typeof(StrawberryShopItem))]
public class StrawberryPuppySkin : MonoBehaviour
{
	public void AttachToPuppy()
	{
		transform.parent = StrawberryGame.Instance.player.puppy.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
