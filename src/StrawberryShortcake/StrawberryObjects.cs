namespace StrawberryShortcake
{
	/// <summary>
	/// The objects the track's pools hold.
	/// </summary>
	public enum StrawberryObjects
	{
		BonusCoin,
		BigButterfly
	}
}
