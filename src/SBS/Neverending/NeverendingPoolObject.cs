using UnityEngine;

namespace SBS.Neverending
{
	/// <summary>
	/// An object of the track's pools: which object it is, the placeholder it was placed at and the
	/// collection it goes back to.
	/// </summary>
	public class NeverendingPoolObject<T> : MonoBehaviour
	{
		[System.NonSerialized] public Transform placeholder;
		public T type;

		public NeverendingPoolCollection<T> PoolCollection { get; internal set; }
	}
}
