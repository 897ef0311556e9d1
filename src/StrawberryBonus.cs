using UnityEngine;
using DALTETEC.Math;

/// <summary>
/// A pooled bonus on the track: pops up from where it was placed and, once taken, flies up and goes
/// back to its pool. Moves in game time and holds while paused.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Bonuses/StrawberryBonus")]
[RequireComponent(typeof(StrawberryPoolObject))]
public class StrawberryBonus : MonoBehaviour
{
	// Data files and saved preferences use the values: new types go at the end.
	public enum Type
	{
		Coin,
		WateringCan
	}

	public struct BonusHit
	{
		public Type type;
		public int increment;
	}

	protected const float popHeight = 1.0f, popDuration = 0.3f;
	protected const float upHeight = 3.0f, upDuration = 0.5f;

	protected StrawberryPoolObject poolObject;
	protected Vector3 restPosition;
	protected Vector3 upStartPosition;
	// Game times the moves started at; -1 when not moving.
	protected float popStartTime = -1.0f;
	protected float upStartTime = -1.0f;

	private void Awake()
	{
		poolObject = gameObject.GetComponent<StrawberryPoolObject>();
	}

	private void StrawberryBonus_AfterSetupBlockNode()
	{
		restPosition = transform.position;
		popStartTime = -1.0f;
		upStartTime = -1.0f;
	}

	private void StartPopping()
	{
		transform.position = restPosition;
		popStartTime = TimeManager.Instance.MasterSource.TotalTime;
	}

	private void StartGoingUp(Type type)
	{
		popStartTime = -1.0f;
		upStartPosition = transform.position;
		upStartTime = TimeManager.Instance.MasterSource.TotalTime;
	}

	private void Update()
	{
		TimeSource src = TimeManager.Instance.MasterSource;
		if (src.IsPaused)
		{
			return;
		}

		if (popStartTime >= 0.0f)
		{
			float t = Mathf.Min(src.TotalTime - popStartTime, popDuration);
			transform.position = restPosition + Vector3.up * DALTETECEasing.EaseOutCubic(t, 0.0f, popHeight, popDuration);
			if (t >= popDuration)
			{
				popStartTime = -1.0f;
			}
		}

		if (upStartTime >= 0.0f)
		{
			float t = Mathf.Min(src.TotalTime - upStartTime, upDuration);
			transform.position = upStartPosition + Vector3.up * DALTETECEasing.EaseInQuad(t, 0.0f, upHeight, upDuration);
			if (t >= upDuration)
			{
				upStartTime = -1.0f;
				poolObject.PoolCollection.Free(poolObject);
			}
		}
	}
}
