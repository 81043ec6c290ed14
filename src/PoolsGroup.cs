using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pools of one kind of item; each GetObject takes an instance from one of them at random. An
/// item placed on an "Underground" module is swapped for the undergroundAlternativeID group's one.
/// </summary>
[Serializable]
public class PoolsGroup
{
    public string id;

    public List<PoolMono> pools;

    public string undergroundAlternativeID;

    public SpawnedItemReference GetObject()
    {
        PoolMono pool = pools[UnityEngine.Random.Range(0, pools.Count)];
        return new SpawnedItemReference(pool, pool.Get());
    }

    /// <summary>
    /// Null when the group has no alternative.
    /// </summary>
    public PoolsGroup GetUndergroundAlternative()
    {
        if (string.IsNullOrEmpty(undergroundAlternativeID)) return null;
        return ItemsSource.Get().GetPoolsGroup(undergroundAlternativeID);
    }
}
