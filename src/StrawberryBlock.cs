using UnityEngine;
using StrawberryShortcake;

/// <summary>
/// A block of the track: its data, the configuration in use and each configuration's environment.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Neverending/StrawberryBlock")]
public class StrawberryBlock : MonoBehaviour
{
	public StrawberryBlockData data;
	public int activeConfigurationIndex = -1;
	public StrawberryEnv[] environments;

	public int GetActiveConfigurationIndex()
	{
		return activeConfigurationIndex;
	}

	public StrawberryEnv GetActiveEnvironment()
	{
		return environments[activeConfigurationIndex];
	}
}
