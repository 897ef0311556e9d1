/*
 * Holds a list of textures for a cake part.
 */
using UnityEngine;

[AddComponentMenu("Strawberry/UI/UICakeTextures")]
[RequireComponent(typeof(UICakePart))]
public class UICakeTextures : MonoBehaviour
{
	public Texture[] textures;
}
