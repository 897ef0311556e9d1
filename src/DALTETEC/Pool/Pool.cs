using UnityEngine;
using DALTETEC.Sin;

namespace DALTETEC.Pool
{
	/// <summary>
	/// A fixed set of copies of a source object, moved between a free and a used list.
	/// </summary>
	public class Pool<T> where T : IntrusiveListNode<T>
	{
		public IntrusiveList<T> FreeList { get; private set; }
		public IntrusiveList<T> UsedList { get; private set; }

		/// <summary>
		/// With deactivateFree, a free copy is inactive and Get activates it.
		/// </summary>
		private bool deactivateFree;

		public Pool(T source, bool deactivateFree, int count)
		{
			this.deactivateFree = deactivateFree;
			FreeList = new IntrusiveList<T>();
			UsedList = new IntrusiveList<T>();
			for (int i = 0; i < count; i++)
			{
				T item = (T)Object.Instantiate(source);
				item.Pool = this;
				if (deactivateFree)
				{
					item.gameObject.SetActive(false);
				}
				FreeList.Add(item);
			}
		}

		public T Get()
		{
			T item = FreeList.Head;
			FreeList.Remove(item);
			UsedList.Add(item);
			if (deactivateFree)
			{
				item.gameObject.SetActive(true);
			}
			return item;
		}

		public void Free(T item)
		{
			UsedList.Remove(item);
			FreeList.Add(item);
			if (deactivateFree)
			{
				item.gameObject.SetActive(false);
			}
		}

		public void Destroy()
		{
			foreach (IntrusiveList<T> list in new IntrusiveList<T>[] { FreeList, UsedList })
			{
				while (null != list.Head)
				{
					T item = list.Head;
					list.Remove(item);
					if (item != null)
					{
						Object.Destroy(item.gameObject);
					}
				}
			}
		}
	}
}
