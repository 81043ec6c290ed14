using System;
using System.Collections.Generic;

// TODO: spawns the item patterns of its segments along the track.
public class ItemsSequencer : MonoSingleton<ItemsSequencer>
{
    public event Action<List<TerrainSequenceTraveler>> OnItemsSpawn;

    public event Action<TerrainSequenceTraveler> OnItemDump;

    public string GetInfo(float distance)
    {
        return null;
    }

    public List<string> GetSegmentsIDs()
    {
        return null;
    }
}
