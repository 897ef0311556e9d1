namespace SBS.Core
{
	/// <summary>
	/// A pair of values, as the track's data hands them around.
	/// </summary>
	public class SBSTuple<T1, T2>
	{
		public T1 First;
		public T2 Second;

		public SBSTuple(T1 first, T2 second)
		{
			First = first;
			Second = second;
		}
	}
}
