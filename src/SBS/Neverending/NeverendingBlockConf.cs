namespace SBS.Neverending
{
	/// <summary>
	/// One configuration (layer) of a track block.
	/// </summary>
	[System.Serializable]
	public class NeverendingBlockConf
	{
		public string name;
	}
}
