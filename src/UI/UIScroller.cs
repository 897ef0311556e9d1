using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its elements by an offset that the UIManager drags; on release the offset eases to the
/// nearest snap position on each axis with a nonzero snapSpace.
/// </summary>
public class UIScroller : MonoBehaviour
{
	const float kEaseDuration = 0.5f;
	// Seconds of the release velocity added before picking the snap position.
	const float kThrowTime = 0.1f;

	public Vector2 snapSpace;
	public int snapStartXInterval, snapEndXInterval;
	public int snapStartYInterval, snapEndYInterval;

	/// <summary>
	/// The content area. An axis without snapping scrolls only as far as it reaches beyond
	/// ScrollArea (not at all by default).
	/// </summary>
	public Rect TotalArea;

	private List<Transform> elements = new List<Transform>();
	private List<Vector3> basePositions = new List<Vector3>();
	private Rect scrollArea;
	private Vector2 offset;
	private bool dragging, easing;
	private Vector2 easeFrom, easeTo;
	private float easeTime;

	/// <summary>
	/// The local area the elements span at offset zero, half an element wider on each side; a
	/// touch over it, moved by the offset, can drag the scroller.
	/// </summary>
	public Rect ScrollArea { get { return scrollArea; } }

	public Vector2 OffsetVelocity { get; set; }

	public bool IsDragging { get { return dragging; } }

	public bool IsEasing { get { return easing; } }

	public Vector2 Offset
	{
		get { return offset; }
		set
		{
			offset = value;
			for (int i = 0; i < elements.Count; i++)
			{
				elements[i].localPosition = basePositions[i] + (Vector3)offset;
			}
		}
	}

	public int snapX
	{
		get { return SnapIndex(offset.x, snapSpace.x, snapStartXInterval, snapEndXInterval); }
		set
		{
			easing = false;
			Offset = new Vector2(value * snapSpace.x, offset.y);
		}
	}

	public int snapY
	{
		get { return SnapIndex(offset.y, snapSpace.y, snapStartYInterval, snapEndYInterval); }
		set
		{
			easing = false;
			Offset = new Vector2(offset.x, value * snapSpace.y);
		}
	}

	static int SnapIndex(float value, float space, int start, int end)
	{
		return space == 0 ? 0 : Mathf.Clamp(Mathf.RoundToInt(value / space), start, end);
	}

	// == ELEMENTS

	public void BeginAddElements()
	{
		elements.Clear();
		basePositions.Clear();
		offset = Vector2.zero;
	}

	public void AddElement(Transform element)
	{
		element.parent = transform;
		elements.Add(element);
		basePositions.Add(element.localPosition);
	}

	public void EndAddElements()
	{
		Vector2 min = basePositions[0], max = min;
		foreach (Vector3 position in basePositions)
		{
			min = new Vector2(Mathf.Min(min.x, position.x), Mathf.Min(min.y, position.y));
			max = new Vector2(Mathf.Max(max.x, position.x), Mathf.Max(max.y, position.y));
		}

		// The element size is the snap space, or else the distance between the first two.
		float pitch = basePositions.Count > 1 ? (basePositions[1] - basePositions[0]).magnitude : 0;
		Vector2 size = new Vector2(snapSpace.x != 0 ? snapSpace.x : pitch, snapSpace.y != 0 ? snapSpace.y : pitch);
		scrollArea = new Rect(min.x - size.x * 0.5f, min.y - size.y * 0.5f, max.x - min.x + size.x, max.y - min.y + size.y);
	}

	// == EASING

	public void easeToSnapX(int index)
	{
		EaseTo(new Vector2(index * snapSpace.x, offset.y));
	}

	void EaseTo(Vector2 target)
	{
		easeFrom = offset;
		easeTo = target;
		easeTime = 0;
		easing = true;
		OffsetVelocity = Vector2.zero;
	}

	void Update()
	{
		if (easing)
		{
			easeTime = Mathf.Min(easeTime + Time.deltaTime, kEaseDuration);
			Offset = easeFrom + (easeTo - easeFrom) * DALTETEC.Math.DALTETECEasing.EaseOutCubic(easeTime, 0, 1, kEaseDuration);
			easing = easeTime < kEaseDuration;
			if (!easing)
			{
				// Inputs held off during an ease come back when it ends.
				UIManager.Instance.disableInputs = false;
			}
		}
	}

	// == DRAGGING (from the UIManager)

	/// <summary>
	/// Whether a world point is over the content, ScrollArea moved by the offset.
	/// </summary>
	internal bool IsUnder(Vector3 worldPosition)
	{
		Vector2 p = (Vector2)transform.InverseTransformPoint(worldPosition) - offset;
		return p.x >= scrollArea.x && p.x <= scrollArea.x + scrollArea.width && p.y >= scrollArea.y && p.y <= scrollArea.y + scrollArea.height;
	}

	internal void BeginDrag()
	{
		dragging = true;
		easing = false;
		OffsetVelocity = Vector2.zero;
	}

	internal void Drag(Vector2 delta)
	{
		Vector2 to = offset + delta;
		if (snapSpace.x == 0)
			to.x = ClampToArea(to.x, scrollArea.x, scrollArea.width, TotalArea.x, TotalArea.width);
		if (snapSpace.y == 0)
			to.y = ClampToArea(to.y, scrollArea.y, scrollArea.height, TotalArea.y, TotalArea.height);
		Offset = to;

		if (Time.deltaTime > 0)
			OffsetVelocity = delta / Time.deltaTime;
	}

	// An axis without snapping moves only as far as TotalArea reaches beyond ScrollArea.
	static float ClampToArea(float value, float areaMin, float areaSize, float totalMin, float totalSize)
	{
		return Mathf.Clamp(value, Mathf.Min(0, areaMin + areaSize - totalMin - totalSize), Mathf.Max(0, areaMin - totalMin));
	}

	internal void EndDrag()
	{
		dragging = false;

		Vector2 thrown = offset + OffsetVelocity * kThrowTime;
		Vector2 target = offset;
		if (snapSpace.x != 0)
			target.x = SnapIndex(thrown.x, snapSpace.x, snapStartXInterval, snapEndXInterval) * snapSpace.x;
		if (snapSpace.y != 0)
			target.y = SnapIndex(thrown.y, snapSpace.y, snapStartYInterval, snapEndYInterval) * snapSpace.y;
		EaseTo(target);
	}
}
