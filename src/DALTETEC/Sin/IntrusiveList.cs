/*
 * Adds at the tail and unlinks any node in constant time, keeping count. Each node records its
 * owning list, so a node sits in at most one list.
 */
namespace DALTETEC.Sin
{
	/// <summary>
	/// Doubly linked list whose links live in the nodes themselves.
	/// </summary>
	public class IntrusiveList<T> where T : IntrusiveListNode<T>
	{
		public T Head { get; private set; }
		public T Tail { get; private set; }
		public int Count { get; private set; }

		public void Add(T node)
		{
			// Adding a node that is already in a list fails here, before any link changes.
			Asserts.Assert(null == node.list);
			node.list = this;
			node.previous = Tail;
			node.next = null;
			if (null == Tail)
			{
				Head = node;
			}
			else
			{
				Tail.next = node;
			}
			Tail = node;
			Count++;
		}

		public void Remove(T node)
		{
			Asserts.Assert(this == node.list);
			if (null == node.previous)
			{
				Head = node.next;
			}
			else
			{
				node.previous.next = node.next;
			}
			if (null == node.next)
			{
				Tail = node.previous;
			}
			else
			{
				node.next.previous = node.previous;
			}
			// The node is cleared so that it can be added again.
			node.previous = node.next = null;
			node.list = null;
			Count--;
		}
	}
}
