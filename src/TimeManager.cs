using UnityEngine;

/// <summary>
/// Owns the master game clock and advances it every frame.
/// </summary>
[AddComponentMenu("Strawberry Shortcake/Managers/TimeManager")]
public class TimeManager : Manager<TimeManager>
{
	public TimeSource MasterSource = new TimeSource();

	public static float time { get { return Instance.MasterSource.TotalTime; } }

	void Update()
	{
		MasterSource.Advance(Time.deltaTime);
	}
}
