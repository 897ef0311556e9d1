using UnityEngine;
using System.Collections;

/// <summary>
/// The runner: moves forward at its speed while the game runs, collects the bonuses, switches
/// dresses and rides the big butterfly.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Player/StrawberryPlayer")]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(StrawberryCharacter))]
public class StrawberryPlayer : MonoBehaviour
{
	public StrawberryPuppy puppy;
	public float speed = 10.0f;
	public float speedFactor = 1.0f;

	protected bool isSwitchingDresses;
	protected bool isOnButterfly;

	public float GetSpeed()
	{
		return speed * speedFactor;
	}

	public float GetSpeedFactor()
	{
		return speedFactor;
	}

	/// <summary>
	/// Half the speed factor's gain: factor 2 gives 1.5.
	/// </summary>
	public float GetHalfSpeedFactor()
	{
		return 1.0f + (speedFactor - 1.0f) * 0.5f;
	}

	public bool IsSwitchingDresses()
	{
		return isSwitchingDresses;
	}

	public bool IsOnButterfly()
	{
		return isOnButterfly;
	}

	/// <summary>
	/// Coroutine; IsSwitchingDresses is true until the dress's clone is worn.
	/// </summary>
	public IEnumerator SwitchDress(StrawberryShopItem dress)
	{
		isSwitchingDresses = true;
		yield return new WaitForEndOfFrame();

		StrawberryShopItem item = dress.Clone();
		item.transform.parent = transform;
		item.gameObject.SetActive(true);

		isSwitchingDresses = false;
	}

	private void OnBonusHit(StrawberryBonus.BonusHit hit)
	{
		if (hit.type == StrawberryBonus.Type.Coin)
		{
			StrawberryPersistentData data = StrawberryPersistentData.Instance;
			data.SetTotalCoins(data.GetTotalCoins() + hit.increment);
		}
	}

	private void OnJumpsOnButterfly()
	{
		isOnButterfly = true;
		Debug.Log("Player jumps on butterfly");
	}

	private void FixedUpdate()
	{
		Rigidbody body = rigidbody;
		Vector3 vel = body.velocity;
		if (StrawberryGame.Instance.GetState() == StrawberryGame.GameState.Running && !TimeManager.Instance.MasterSource.IsPaused)
		{
			Vector3 run = transform.forward * GetSpeed();
			vel.x = run.x;
			vel.z = run.z;
		}
		else
		{
			vel.x = 0.0f;
			vel.z = 0.0f;
		}
		body.velocity = vel;
	}
}
