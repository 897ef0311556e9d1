/// <summary>
/// Stops the caller when a condition the code relies on does not hold.
/// </summary>
public static class Asserts
{
	public static void Assert(bool condition)
	{
		if (!condition)
		{
			throw new System.InvalidOperationException("Assertion failed");
		}
	}
}
