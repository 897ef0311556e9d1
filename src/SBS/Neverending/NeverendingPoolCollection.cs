using System.Collections.Generic;
using UnityEngine;

namespace SBS.Neverending
{
	/// <summary>
	/// The instances of one prefab: free ones wait inactive under the parent, Get hands one out
	/// active (making a new one when none is free), Free takes it back.
	/// </summary>
	public class NeverendingPoolCollection<T>
	{
		protected NeverendingPoolObject<T> prefab;
		protected Transform parent;
		protected List<NeverendingPoolObject<T>> freeList = new List<NeverendingPoolObject<T>>();

		public NeverendingPoolCollection(NeverendingPoolObject<T> prefab, Transform parent, int count)
		{
			this.prefab = prefab;
			this.parent = parent;
			for (int i = 0; i < count; i++)
			{
				freeList.Add(Create());
			}
		}

		protected NeverendingPoolObject<T> Create()
		{
			NeverendingPoolObject<T> obj = (NeverendingPoolObject<T>)Object.Instantiate(prefab);
			obj.transform.parent = parent;
			obj.gameObject.SetActive(false);
			obj.PoolCollection = this;
			return obj;
		}

		public NeverendingPoolObject<T> Get()
		{
			NeverendingPoolObject<T> obj;
			int last = freeList.Count - 1;
			if (last < 0)
			{
				obj = Create();
			}
			else
			{
				obj = freeList[last];
				freeList.RemoveAt(last);
			}
			obj.gameObject.SetActive(true);
			return obj;
		}

		public void Free(NeverendingPoolObject<T> obj)
		{
			// Sent while the placeholder is still set, so the object can undo its placement.
			obj.gameObject.SendMessage("PoolObject_BeforeRemoving", SendMessageOptions.DontRequireReceiver);
			obj.gameObject.SetActive(false);
			obj.placeholder = null;
			freeList.Add(obj);
		}
	}
}
