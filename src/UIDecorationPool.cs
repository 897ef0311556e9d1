/*
 * Acts as a tappable source of one decoration for a cake. It pools count+1 decorations and keeps
 * one as a visible sample on this object. Each press takes another from the pool and sends it
 * OnSpawn with a position, a random angle and a random scale, and a release sends OnRelease to the
 * latest one. When the free list empties, the sample hides; it returns on Reset, on undo or when a
 * decoration leaves the area. Enabled pools register with UIDecorationsManager, and SetCake must
 * run before a press.
 */
using UnityEngine;

using DALTETEC.Sin;
using DALTETEC.Pool;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu ("UI/UIDecorationPool")]
public class UIDecorationPool : IntrusiveListNode<UIDecorationPool>
{
	public UIDecoration	source;

	public Color		color;

	public int			count = 10;

	public float		randomAngleMin = -30;
	public float		randomAngleMax = 30;
	public float		randomScaleMin = 0.85f;
	public float		randomScaleMax = 1.15f;
	
	public float[]      scalingPerClass;

	private Pool<UIDecoration>			pool;
	private UIDecoration				sample;
	private UIDecoration[]				usedDecorations;
	private int							usedDecorationsCount;
	private UICake						cake;

	void Awake ()
	{
		// One item beyond count becomes the sample, leaving count to place.
		pool = new Pool<UIDecoration>(source, true, count+1);
		sample = pool.Get();

		usedDecorations = new UIDecoration[count];
		usedDecorationsCount = 0;

		sample.transform.parent = transform;
		sample.transform.localPosition = Vector3.zero;
		sample.transform.localRotation = Quaternion.identity;

		SpriteRenderer		sampleSpriteRndr = sample.gameObject.GetComponent<SpriteRenderer>();
		BoxCollider2D		collider = gameObject.GetComponent<BoxCollider2D>();
		Sprite				sprite = sampleSpriteRndr.sprite;
		// The collider matches the sample sprite's bounds scaled by 1.5, so a 1 by 1 sprite gets a
		// 1.5 by 1.5 tap area.
		collider.center = sprite.bounds.center;
		collider.size = sprite.bounds.size;
		collider.size = collider.size * 1.5f;

		UIButton			button = gameObject.GetComponent<UIButton>();
		button.onPressedEvent.AddTarget(gameObject, "UIDecorationPool_OnPressed");
		// A release inside or outside the button both end the current drag.
		button.onReleaseOutsideEvent.AddTarget(gameObject, "UIDecorationPool_OnRelease");
		button.onReleaseEvent.AddTarget(gameObject, "UIDecorationPool_OnRelease");
	}

	void Start ()
	{
		SpriteRenderer			sampleSpriteRndr = sample.gameObject.GetComponent<SpriteRenderer>();
		sampleSpriteRndr.color = color;
	}

	void OnEnable ()
	{
		Reset();

		if (UIDecorationsManager.Instance != null)
		{
			UIDecorationsManager.Instance.AddDecorations(this);
		}
	}

	void OnDisable ()
	{
		if (UIDecorationsManager.Instance != null)
		{
			UIDecorationsManager.Instance.RemoveDecorations(this);
		}
	}

	void OnDestroy ()
	{
		pool.Destroy();
	}

	void UIDecorationPool_OnPressed (UIButton btn)
	{
		// A press spawns only with a free item, a visible sample and no decoration already taken
		// on the cake.
		if ((pool.FreeList.Count > 0) && sample.gameObject.activeInHierarchy && !cake.IsADecorationTaken())
		{
			UIDecoration		decoration;
			SpawnData			data;

			usedDecorations[usedDecorationsCount++] = decoration = pool.Get();

			SpriteRenderer		decorationSpriteRndr = decoration.gameObject.GetComponent<SpriteRenderer>();
			decorationSpriteRndr.color = color;
			// The cake's shared counter draws each new decoration above the earlier ones;
			// OnDecorationUndo steps it back.
			decorationSpriteRndr.sortingOrder += cake.sortingOrderCounter++;
			Debug.Log("++cake.sortingOrderCounter = " + cake.sortingOrderCounter);

			data.pool = this;
			data.cake = cake;
			data.worldPosition = UIManager.Instance.UICamera.ScreenToWorldPoint(btn.mouseOrTouchPosition);
			data.randomAngle = Random.Range(randomAngleMin, randomAngleMax);
			// The per-class factor is indexed by the cookbook type's integer value, so
			// scalingPerClass needs an entry for each type.
			data.randomScale = Random.Range(randomScaleMin, randomScaleMax) * scalingPerClass[(int)StrawberryRecipesManager.Instance.GetCurrentCookbookType()];
			data.touchFingerId = btn.touchFingerId;
			// RequireReceiver makes Unity log an error if the decoration has no OnSpawn handler.
			decoration.gameObject.SendMessage("OnSpawn", data, SendMessageOptions.RequireReceiver);

			if (pool.FreeList.Count == 0)
			{
				sample.gameObject.SetActive(false);
			}
		}
	}

	void UIDecorationPool_OnRelease (UIButton btn)
	{
		if (usedDecorationsCount > 0)
		{
			// Releases pair with the most recent spawn, last in first out.
			UIDecoration		decoration = usedDecorations[--usedDecorationsCount];
			
			decoration.gameObject.SendMessage("OnRelease");
		}
	}

	public void		SetCake (UICake _cake)
	{
		cake = _cake;
	}

	public void 	Reset ()
	{
		// Free any currently used decorations, except for the sample.
		
		UIDecoration prev;
		// The walk reads previous before Free, so it does not rely on a node's links after the
		// node is freed; the sample stays in use.
		for (UIDecoration i = pool.UsedList.Tail ; i != null ; i = prev)
		{
			prev = i.previous;
			if (i != sample)
			{
				pool.Free(i);
			}
		}
		
		usedDecorationsCount = 0;
		
		// Activate the sample decoration if needed.
		
		if (! sample.gameObject.activeInHierarchy)
		{
			if (pool.FreeList.Count > 0)
			{
				sample.gameObject.SetActive(true);
			}
		}
	}

	public void UpdateDecorations ()
	{
		UIDecoration next;
		for (UIDecoration i = pool.UsedList.Head ; i != null ; i = next)
		{
			// next is read before the update so the walk does not rely on the node's links
			// afterwards.
			next = i.next;
			if (i != sample)
			{
				i.UpdateDecoration();
			}
		}
	}

	public void OnDecorationOutsideArea (UIDecoration decoration)
	{
		// The decoration is freed through its own Pool reference, then the sample reappears if
		// room is free.
		decoration.Pool.Free(decoration);

		if (! sample.gameObject.activeInHierarchy)
		{
			if (pool.FreeList.Count > 0)
			{
				sample.gameObject.SetActive(true);
			}
		}
	}

	public void OnConfirmCookLab ()
	{
		// Hiding the sample stops further placing; every used item, the sample included, then gets
		// OnConfirmCookLab if it handles it.
		sample.gameObject.SetActive(false);

		for (UIDecoration i = pool.UsedList.Head ; i != null; i = i.next)
		{
			i.gameObject.SendMessage("OnConfirmCookLab", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnDecorationUndo ()
	{
		if (! sample.gameObject.activeInHierarchy)
		{
			if (pool.FreeList.Count > 0)
			{
				sample.gameObject.SetActive(true);
			}
		}
		
		// Undoes one step of the layering counter that each spawn advances.
		--cake.sortingOrderCounter;
		Debug.Log("--cake.sortingOrderCounter = " + cake.sortingOrderCounter);
	}
	
	public struct SpawnData
	{
		public UIDecorationPool 	pool;
		public UICake				cake;
		public Vector3 				worldPosition;
		public float 				randomAngle;
		public float 				randomScale;
		public int					touchFingerId;
	}
}
