/*
 * A spring flower is driven by hand: after Initialize with a start time and a delay,
 * SpawnCoinIfNeeded creates one coin once the time reaches their sum, and a taken or cleared coin
 * goes back to the track pool. Move places an object at a given z and waits 0.05 s so the move
 * takes effect.
 */
using UnityEngine;
using StrawberryShortcake;
using Xunit;

public class SpringFlowerCoinTests : SceneTest
{
	SpringFlowerCoin F => Find<SpringFlowerCoin>("Track/SpringFlower");
	static int Coins => StrawberryPersistentData.Instance.GetTotalCoins();

	static void Move(string who, float z)
	{
		GameObject.Find(who).transform.position = new Vector3(0, 0, z);
		Run("wait 0.05");
	}

	[Fact]
	public void TheFlowerPopsACoinWhenDueAndThePlayerTakesIt()
	{
		int c = 0;
		StrawberryBoostsManager.BoostData can = StrawberryBoostsManager.Instance.boosts[0];
		can.Upgrade(ref c);
		can.Upgrade(ref c);
		SpringFlowerCoin f = F;
		f.transform.rotation = Quaternion.Euler(0, 90, 0);
		f.Initialize(5, 0.5f);
		// Tracing Initialize(5, 0.5): at 5.49 nothing spawns, at 5.5 a coin appears, and at 6 the
		// same coin is kept.
		f.SpawnCoinIfNeeded(5.49f);
		Assert.Null(f.bonusInstance);
		f.SpawnCoinIfNeeded(5.5f);
		GameObject coin = f.bonusInstance;
		f.SpawnCoinIfNeeded(6);
		Assert.Same(coin, f.bonusInstance);
		Assert.True(coin.activeInHierarchy);
		Assert.Equal(f.transform.rotation, coin.transform.rotation);
		Run("wait 0.3");
		Assert.Equal(new Vector3(0, 1, 10), coin.transform.position);

		// Reaching the coin is expected to pay 3 coins and send it rising. Leaving and touching it
		// again pays nothing, and once hidden it is the next coin the pool hands out.
		Move("Player", 10);
		Assert.Equal(3, Coins);
		Run("wait 0.2");
		Assert.True(coin.transform.position.y > 1.5f);
		Move("Player", 0);
		Move("Player", 10);
		Run("wait 0.3");
		Assert.Equal(3, Coins);
		Assert.False(coin.activeSelf);
		Assert.Same(coin, StrawberryTrack.Instance.Instantiate(StrawberryObjects.BonusCoin).gameObject);
	}

	[Fact]
	public void ThePuppysPickupGoesToThePlayerAndClearFreesAnUntakenCoin()
	{
		SpringFlowerCoin f = F;
		f.Initialize(0, 1);
		f.SpawnCoinIfNeeded(1);
		// When the puppy touches the coin, the coin is expected to go to the player's total.
		Move("Puppy", 10);
		Assert.Equal(1, Coins);

		f.Initialize(0, 1);
		f.SpawnCoinIfNeeded(1);
		GameObject coin = f.bonusInstance;
		// Clear frees an untaken coin back to the pool, and a second Clear with no coin is
		// expected not to throw.
		f.Clear();
		Assert.False(coin.activeSelf);
		Assert.Same(coin, StrawberryTrack.Instance.Instantiate(StrawberryObjects.BonusCoin).gameObject);
		f.Clear();
	}
}
