/*
 * Component lookups that use GetComponent at each level, which also finds components on inactive
 * objects; both return null when nothing matches.
 */
using UnityEngine;

public static class Extensions {

	public static T GetComponentInParentsInactive<T>(this Component target) where T : Component
	{

		T t = target.GetComponent<T>();

		if(t == null)
		{
			Transform p = target.transform.parent;

			while(t == null && p != null)
			{
				t = p.GetComponent<T>();
				p = p.parent;
			}
		}

		return t;
	}

	/// <summary>
	/// Searches depth-first: the first child's whole subtree is searched before the second child,
	/// and the loop stops at the first hit.
	/// </summary>
	public static T GetComponentInChildrenInactive<T>(this Component target) where T : Component
	{

		T t = target.GetComponent<T>();

		if(t == null)
		{
			for(int i = 0; i < target.transform.childCount && t == null; i++)
			{
				Transform child = target.transform.GetChild(i);
				t = child.GetComponentInChildrenInactive<T>();
			}
		}

		return t;
	}
}
