using SBS.Core;

namespace SBS.Neverending
{
	/// <summary>
	/// A track block's data: its name and configurations, for worlds W and environments E.
	/// </summary>
	[System.Serializable]
	public class NeverendingBlockData<W, E>
	{
		public string name;
		public NeverendingBlockConf[] configurations;
		protected SBSTuple<int, int>[] flagsAndCounts;

		public virtual void Initialize(SBSTuple<int, int>[] flagsAndCounts)
		{
			this.flagsAndCounts = flagsAndCounts;
		}

		/// <summary>
		/// Index of the configuration so named, -1 if none.
		/// </summary>
		public int GetLayerIndex(string configurationName)
		{
			return System.Array.FindIndex(configurations, delegate(NeverendingBlockConf c) { return c.name == configurationName; });
		}
	}
}
