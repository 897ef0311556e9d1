namespace StrawberryShortcake
{
	/// <summary>
	/// The worlds the track runs through.
	/// </summary>
	public enum StrawberryWorld
	{
		StrawberryLand
	}
}
