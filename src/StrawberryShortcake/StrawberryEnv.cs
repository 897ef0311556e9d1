namespace StrawberryShortcake
{
	/// <summary>
	/// The environments a track block's configuration can have.
	/// </summary>
	public enum StrawberryEnv
	{
		Meadow,
		Forest,
		Beach
	}
}
