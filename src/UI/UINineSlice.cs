using UnityEngine;

/// <summary>
/// A stretched sprite frame; only its size in local units is kept.
/// </summary>
public class UINineSlice : MonoBehaviour
{
	public float width;
	public float height;
}
