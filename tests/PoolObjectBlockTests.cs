/*
 * A bonus coin taken from the track pool is expected to swap the materials on its first renderer
 * to match the block it is placed in and to get M back when freed. Place imitates a placement by
 * setting the placeholder and sending PoolObject_AfterPlacing, then returns the material names.
 * The last test builds block data from layer names and checks how tutorial layers and air bonuses
 * are indexed.
 */
using System;
using System.Linq;
using UnityEngine;
using SBS.Neverending;
using StrawberryShortcake;
using Xunit;

public class PoolObjectBlockTests : SceneTest
{
	/// <summary>
	/// Material names of a coin that was not switched, in renderer order.
	/// </summary>
	const string M = "coin_meadow,coin_rim";

	static string Mats(StrawberryPoolObject o)
	{
		// Only the first renderer found, including inactive ones, is compared.
		return string.Join(",", o.GetComponentsInChildren<Renderer>(true)[0].sharedMaterials.Select(m => m.name));
	}

	static StrawberryPoolObject Coin()
	{
		return StrawberryTrack.Instance.Instantiate(StrawberryObjects.BonusCoin);
	}

	static string Place(StrawberryPoolObject coin, Transform at)
	{
		coin.placeholder = at;
		coin.SendMessage("PoolObject_AfterPlacing");
		return Mats(coin);
	}

	[Fact]
	public void APlacedCoinWearsTheBlocksEnvironmentMaterialUntilFreed()
	{
		Transform at = GameObject.Find("Track/Block/Placeholder").transform;
		// The same placeholder is used for five take, place and free cycles, so the switch and
		// restore are expected to hold however often the pool hands coins out.
		for (int i = 0; i < 5; i++)
		{
			StrawberryPoolObject coin = Coin();
			Assert.Equal("coin_forest,coin_rim", Place(coin, at));
			coin.PoolCollection.Free(coin);
			Assert.Equal(M, Mats(coin));
		}
	}

	[Fact]
	public void NothingChangesWithoutPlaceholderConfigurationSwitchOrMaterial()
	{
		StrawberryBlock block = Find<StrawberryBlock>("Track/Block");
		Transform at = block.transform.FindChild("Placeholder");
		// A null placeholder, null materialSwitches, configuration index 0 and index -1 are each
		// expected to leave M, and freeing an unchanged coin keeps M as well.
		Assert.Equal(M, Place(Coin(), null));
		StrawberryPoolObject coin = Coin();
		coin.materialSwitches = null;
		Assert.Equal(M, Place(coin, at));
		block.activeConfigurationIndex = 0;
		Assert.Equal(M, Place(Coin(), at));
		block.activeConfigurationIndex = -1;
		coin = Coin();
		Assert.Equal(M, Place(coin, at));
		coin.PoolCollection.Free(coin);
		Assert.Equal(M, Mats(coin));
	}

	static StrawberryBlockData Block(string name, params string[] layers)
	{
		// One configuration is made per layer name, in the given order, before Initialize runs.
		StrawberryBlockData data = new StrawberryBlockData { name = name, configurations = layers.Select(l => new NeverendingBlockConf { name = l }).ToArray() };
		data.Initialize(null);
		return data;
	}

	[Fact]
	public void TutorialBlocksListTheirLayersByOrderOthersTheirAirBonuses()
	{
		StrawberryBlockData t = Block("Tutorial_A", "Tutorial3", "Default", "Tutorial1_3", "Tutorial2");
		Assert.True(t.IsTutorialBlock());
		Assert.Equal(-1, t.GetAirBonusesLayerIndex());
		// With the layers Tutorial3, Default, Tutorial1_3 and Tutorial2, five tutorial positions
		// are expected. Positions 0 to 2 map to layer 2, position 3 to layer 3 and position 4 to
		// layer 0.
		Assert.Equal(new[] { 2, 2, 2, 3, 0 }, Enumerable.Range(0, t.GetTutorialLayersCount()).Select(t.GetTutorialLayerIndex));

		StrawberryBlockData m = Block("Meadow_2", "Default", "Coins", "AirBonuses");
		Assert.False(m.IsTutorialBlock());
		Assert.Equal(2, m.GetAirBonusesLayerIndex());
		// A block whose only layer is Default is expected to throw InvalidOperationException.
		Assert.Throws<InvalidOperationException>(() => Block("Forest_1", "Default"));
	}
}
