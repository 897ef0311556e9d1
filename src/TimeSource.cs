/// <summary>
/// A game clock: advances by the frame time scaled by its multiplier, and holds while paused.
/// </summary>
public class TimeSource
{
	public float TotalTime { get; private set; }
	public float DeltaTime { get; private set; }
	public bool IsPaused { get; set; }
	public float TimeMultiplier { get; set; }

	public TimeSource()
	{
		TimeMultiplier = 1.0f;
	}

	public void Advance(float realDeltaTime)
	{
		DeltaTime = IsPaused ? 0.0f : realDeltaTime * TimeMultiplier;
		TotalTime += DeltaTime;
	}
}
