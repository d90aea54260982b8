using UnityEngine;

namespace Connect4
{
	public static class TransformExtensions
	{
		/// <summary>
		/// The first descendant at any depth, inactive ones included, with that name and a T on it;
		/// null when there is none.
		/// </summary>
		public static T FindAnyChild<T>(this Transform parent, string name) where T : Component
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == name)
				{
					T component = child.GetComponent<T>();
					if (component != null)
						return component;
				}

				T found = child.FindAnyChild<T>(name);
				if (found != null)
					return found;
			}

			return null;
		}
	}
}
