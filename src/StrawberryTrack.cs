using System.Collections.Generic;
using UnityEngine;
using SBS.Neverending;
using StrawberryShortcake;

/// <summary>
/// The neverending track: holds one pool per prefab, its instances waiting inactive under the track.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Neverending/StrawberryTrack")]
public class StrawberryTrack : Manager<StrawberryTrack>
{
	public StrawberryPoolObject[] poolPrefabs;
	public int poolSize;

	protected Dictionary<StrawberryObjects, NeverendingPoolCollection<StrawberryObjects>> pools = new Dictionary<StrawberryObjects, NeverendingPoolCollection<StrawberryObjects>>();

	/// <summary>
	/// An object of that type taken from its pool, active.
	/// </summary>
	public StrawberryPoolObject Instantiate(StrawberryObjects type)
	{
		return (StrawberryPoolObject)pools[type].Get();
	}

	private void Awake()
	{
		base.Awake();

		foreach (StrawberryPoolObject prefab in poolPrefabs)
		{
			pools[prefab.type] = new NeverendingPoolCollection<StrawberryObjects>(prefab, transform, poolSize);
		}
	}
}
