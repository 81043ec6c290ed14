using UnityEngine;

/// <summary>
/// Handle to a pooled instance; Dump returns it to its pool.
/// </summary>
public class SpawnedItemReference
{
    PoolMono pool;
    GameObject item;

    public SpawnedItemReference(PoolMono pool, GameObject item)
    {
        this.pool = pool;
        this.item = item;
    }

    public TerrainSequenceTraveler Traveler
    {
        get { return item.GetComponent<TerrainSequenceTraveler>(); }
    }

    public void Dump()
    {
        pool.Dump(item);
    }
}
