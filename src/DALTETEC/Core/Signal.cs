using System.Collections.Generic;
using UnityEngine;

namespace DALTETEC.Core
{
	/// <summary>
	/// An event set in the Inspector: each target object is sent its method with the argument.
	/// </summary>
	[System.Serializable]
	public class Signal
	{
		[System.Serializable]
		public class Target
		{
			public GameObject gameObject;
			public string method;
		}

		public List<Target> targets = new List<Target>();

		public static Signal Create<T>()
		{
			return new Signal();
		}

		public void AddTarget(GameObject gameObject, string method)
		{
			targets.Add(new Target { gameObject = gameObject, method = method });
		}

		public void Invoke(object arg)
		{
			foreach (Target target in targets.ToArray())
			{
				if (target.gameObject != null)
				{
					target.gameObject.SendMessage(target.method, arg, SendMessageOptions.RequireReceiver);
				}
			}
		}
	}
}
