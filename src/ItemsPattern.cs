/*
 * Holds item placements and releases them as play advances along a path. SetReady must run first:
 * it records the start distance and queues the placements sorted by distance. Each ReadAtDistance
 * call then spawns every queued item already passed. Once the queue empties, OnReadComplete is
 * raised a frame later with the last item's absolute distance. Subclasses supply placements by
 * overriding GetItemsInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using System;
using System.Linq;
using System.Collections;

[AdvancedInspector(true, ShowScript = false)]
public class ItemsPattern : ComponentMonoBehaviour
{
	[Help("GetIDHelp"), Inspect(-1)]
	public string id;

    
    [SerializeField]
	bool showItemsInfo;

	[Inspect("GetShowItemsInfo"), Expandable]
	public List<ItemInfo> itemsInfo;

	List<ItemInfo> pendingItemsInfo;

	AdvancedInspector.HelpItem GetIDHelp()
	{
		if(id == null || id == string.Empty) return new HelpItem(HelpType.Warning, "Please assign a unique id");
		return null;
	}

    bool GetShowItemsInfo()
    {
        return showItemsInfo;
    }

    float startDistance;

    protected float StartDistance {
        get {
            return startDistance;
        }
    }

    public void SetReady(float startDistance)
    {
        this.startDistance = startDistance;

		// Sorting lets ReadAtDistance stop at the first item not yet reached. The queue is a new
		// list, so removing from it leaves itemsInfo intact.
		pendingItemsInfo = new List<ItemInfo>(GetItemsInfo().OrderBy(p => p.position.tangentValue).ToList());
    }

	protected virtual List<ItemInfo> GetItemsInfo()
	{
		return itemsInfo;
	}

	public event Action<float> OnReadComplete;

    public virtual List<SpawnedItemReference> ReadAtDistance(float sequenceDistance, bool canSpawn)
    {
        // Makes the distance relative to the pattern start. For example, sequence 130 with start
        // 100 gives 30, which releases items whose distance is below 30.
        var distance = sequenceDistance - startDistance;

        var spawnedItems = new List<SpawnedItemReference>();

        if(pendingItemsInfo.Count > 0)
        {
            // The loop ends when the front item lies at or beyond the distance, or when the queue
            // empties through the break below.
            while(distance > pendingItemsInfo[0].position.tangentValue)
            {
                var itemInfo = pendingItemsInfo[0];

                // Items that may not spawn are still dequeued and never come back. Only the "Coin"
                // pools group ignores canSpawn.
                if(canSpawn || itemInfo.poolsGroupID == "Coin")
                    spawnedItems.Add(SpawnItem(itemInfo));

                pendingItemsInfo.RemoveAt(0);

                if(pendingItemsInfo.Count == 0)
                {
                    // The completion distance reported is the last item's offset plus
                    // startDistance.
                    var position = itemInfo.position;
                    position.tangentValue += startDistance;

                    // Raised through a coroutine so listeners hear of completion one frame later,
                    // after this call has returned its items.
                    StartCoroutine(_RaiseReadComplete(position.tangentValue));
                    break;
                }
            }
        }
        return spawnedItems;
    }

	IEnumerator _RaiseReadComplete(float distance)
	{
		yield return null;
		RaiseReadComplete(distance);
	}

	protected void RaiseReadComplete(float distance)
	{
		if(OnReadComplete != null)
		{
			OnReadComplete(distance);
		}
	}

    SpawnedItemReference SpawnItem(ItemInfo itemInfo)
    {
        var position = itemInfo.position;
        position.tangentValue += startDistance;

        var spawnedItem = itemInfo.PoolsGroup.GetObject();

        // SetPositionInSequence returns the terrain module at that position. A null module is only
        // logged.
        var terrainModule = spawnedItem.Traveler.SetPositionInSequence(position);

        if(terrainModule != null)
        {
            var isInUnderground = false;
            foreach(var group in terrainModule.groups)
            {
                if(group == "Underground")
                {
                    isInUnderground = true;
                    break;
                }
            }

            // On an "Underground" module whose pools group has an alternative, the first object is
            // dumped and replaced by one from the alternative at the same position.
            if(isInUnderground && itemInfo.PoolsGroup.GetUndergroundAlternative() != null)
            {
                spawnedItem.Dump();
                spawnedItem = itemInfo.PoolsGroup.GetUndergroundAlternative().GetObject();
                spawnedItem.Traveler.SetPositionInSequence(position);
            }
        }
        else
        {
            Debug.LogFormat("--- NULL TERRAIN ---");
        }

        return spawnedItem;
    }

    public virtual void ValidateData()
    {
        // Only the inspector list is walked, not items that a subclass supplies through
        // GetItemsInfo.
        if(itemsInfo != null) foreach(var itemInfo in itemsInfo) itemInfo.ValidateData();
    }

    

	public override string ToString()
	{
		return string.Format("{0}", id != null && id != string.Empty ? id : "Please, assign a unique id");
	}
}
