using UnityEngine;

namespace DALTETEC.Sin
{
	/// <summary>
	/// A component that links into one IntrusiveList at a time.
	/// </summary>
	public class IntrusiveListNode<T> : MonoBehaviour where T : IntrusiveListNode<T>
	{
		[System.NonSerialized]
		public T previous;
		[System.NonSerialized]
		public T next;
		[System.NonSerialized]
		public IntrusiveList<T> list;
		/// <summary>
		/// The pool that made this node, if any.
		/// </summary>
		[System.NonSerialized]
		public DALTETEC.Pool.Pool<T> Pool;
	}
}
