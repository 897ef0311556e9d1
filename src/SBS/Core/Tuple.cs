namespace SBS.Core
{
	/// <summary>
	/// A pair of values: the same as SBSTuple under its shorter name.
	/// </summary>
	public class Tuple<T1, T2> : SBSTuple<T1, T2>
	{
		public Tuple(T1 first, T2 second) : base(first, second)
		{
		}
	}
}
