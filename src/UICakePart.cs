using UnityEngine;

/// <summary>
/// Represents a part of a cake, and provides a means to determine
/// if we are tapping a region in the cake or not. 
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
[AddComponentMenu("Strawberry/UI/UICakePart")]
public class UICakePart : MonoBehaviour
{
	/// <summary>
	/// Describes the type of piece this is for z depth display
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// Order matters for z sorting; Count is a sentinel for the number of types, not a real
		/// part.
		/// </summary>
		Cake,
		Frosting,
		Ball1,
		Ball2,
		Paper,
		Plate,
		Cup,
		Decoration,
		Count
	}
	
	/// <summary>
	/// What kind of part this is, mostly for z sorting.
	/// </summary>
	public Type type;
	
	//=====================
	// COMPONENTS
	//=====================
	
	/// <summary>
	/// Region where it is possible to tap to add extra pieces to the cake
	/// </summary>
	[System.NonSerialized]
	public PolygonCollider2D area;
	
	/// <summary>
	/// This part's actual visual graphic
	/// </summary>
	[System.NonSerialized]
	public SpriteRenderer spriteRenderer;
	
	//==================================
	// PRIVATE METHODS
	//==================================
	
	/// <summary>
	/// Initialize this object
	/// </summary>
	void Awake()
	{
		// Both are guaranteed by RequireComponent, so these lookups do not return null on a
		// normally set-up object.
		area = this.gameObject.GetComponent<PolygonCollider2D>();
		spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
	}
	
}
