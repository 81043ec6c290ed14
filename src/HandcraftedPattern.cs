/*
 * Turns the direct children of a scene object into item placements. Positions come from the
 * hierarchy instead of the inspector list, and every placement is tagged with poolsGroupID.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandcraftedPattern : OverallPoolPattern
{
	public GameObject handcraftedPattern;

	public Vector2 offset;

	protected override List<ItemInfo> GetItemsInfo()
	{
		var itemsInfo = new List<ItemInfo>();

		int n = 0;
		// Only direct children count. Each child's local x and y plus offset become its distance
		// and height.
		foreach(Transform item in handcraftedPattern.transform)
		{
			var itemInfo = new ItemInfo();
			itemInfo.poolsGroupID = poolsGroupID;
			itemInfo.Distance = item.localPosition.x + offset.x;
			itemInfo.Height = item.localPosition.y + offset.y;
			itemsInfo.Add(itemInfo);
			n++;
		}
		Debug.LogFormat("handcraftedPattern.transform.childCount={0}, {1}", handcraftedPattern.transform.childCount, n);
		return itemsInfo;
	}
}
