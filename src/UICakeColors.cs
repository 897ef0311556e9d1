/*
 * Holds a colour palette and a default index for a cake part.
 */
using UnityEngine;

[AddComponentMenu("Strawberry/UI/UICakeColors")]
[RequireComponent(typeof(UICakePart))]
public class UICakeColors : MonoBehaviour
{
	public int defaultColorIndex = 0;
	public Color[] colors;

}
