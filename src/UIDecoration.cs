using UnityEngine;
using DALTETEC.Sin;

/// <summary>
/// A decoration copy taken from a pile: follows the finger while held, and stays where it is
/// dropped when that is on the cake.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[AddComponentMenu("UI/UIDecoration")]
public class UIDecoration : IntrusiveListNode<UIDecoration>
{
	protected UIDecorationPool.SpawnData data;
	protected bool dragging;

	void OnSpawn(UIDecorationPool.SpawnData spawnData)
	{
		data = spawnData;
		dragging = true;
		data.cake.takenDecoration = this;
		transform.position = new Vector3(data.worldPosition.x, data.worldPosition.y, transform.position.z);
		transform.rotation = Quaternion.AngleAxis(data.randomAngle, Vector3.forward);
		transform.localScale = Vector3.one * data.randomScale;
	}

	public void UpdateDecoration()
	{
		if (!dragging)
		{
			return;
		}

		Vector3 screenPosition = Input.mousePosition;
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId == data.touchFingerId)
			{
				screenPosition = touch.position;
			}
		}
		Vector3 worldPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPosition);
		transform.position = new Vector3(worldPosition.x, worldPosition.y, transform.position.z);
	}

	void OnRelease()
	{
		dragging = false;
		data.cake.takenDecoration = null;
		if (!data.cake.IsInArea(transform.position))
		{
			data.pool.OnDecorationOutsideArea(this);
		}
	}

	/// <summary>
	/// A placed decoration becomes part of the cake.
	/// </summary>
	void OnConfirmCookLab()
	{
		transform.parent = data.cake.transform;
	}
}
