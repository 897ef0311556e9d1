using UnityEngine;

namespace SBS.Core
{
	/// <summary>
	/// Component lookups up the hierarchy.
	/// </summary>
	public static class ComponentExtensions
	{
		/// <summary>
		/// The component on this object, or else on its nearest parent that has one; null if none.
		/// </summary>
		public static T GetComponentInParents<T>(this Component component) where T : Component
		{
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
