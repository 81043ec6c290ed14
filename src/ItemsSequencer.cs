using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Spawns the item patterns of its segments along the track, ahead of the traveler it follows, and
/// dumps the items the traveler has left behind. Segments run from the first one: each pattern entry
/// picks a weighted pattern `times` times, the segment repeats `loops` times, then a weighted next
/// segment follows.
/// </summary>
[AdvancedInspector]
public class ItemsSequencer : MonoSingleton<ItemsSequencer>, IDataChanged
{
    public event Action<List<TerrainSequenceTraveler>> OnItemsSpawn;

    public event Action<TerrainSequenceTraveler> OnItemDump;

    [Expandable]
    public List<ItemsSegment> segments;

    /// <summary>
    /// The traveler the items are spawned for (the rabbit's).
    /// </summary>
    public TerrainSequenceTraveler traveler;

    /// <summary>
    /// Sequence distance where the first pattern starts.
    /// </summary>
    public float firstPatternDistance = 100f;

    /// <summary>
    /// Gap between the last item of a pattern and the start of the next one.
    /// </summary>
    public float patternsGap = 10f;

    /// <summary>
    /// Items spawn this far ahead of the traveler.
    /// </summary>
    public float spawnAheadDistance = 60f;

    /// <summary>
    /// Items are dumped once this far behind the traveler.
    /// </summary>
    public float dumpBehindDistance = 20f;

    ItemsSegment currentSegment;
    int segmentLoop;
    int entryIndex;
    int entryTime;
    ItemsPattern currentPattern;
    float nextPatternDistance;

    // Start distance and id of each segment begun, for GetInfo.
    List<KeyValuePair<float, string>> segmentsStarts = new List<KeyValuePair<float, string>>();

    List<SpawnedItemReference> spawnedItems = new List<SpawnedItemReference>();

    protected override void Awake()
    {
        base.Awake();
        DataChanged();
        nextPatternDistance = firstPatternDistance;
    }

    void Update()
    {
        float travelerDistance = traveler.GetPositionInSequence().tangentValue;

        if (currentPattern == null)
        {
            ReadyNextPattern();
        }

        var spawned = currentPattern.ReadAtDistance(travelerDistance + spawnAheadDistance, true);
        if (spawned.Count > 0)
        {
            spawnedItems.AddRange(spawned);
            if (OnItemsSpawn != null) OnItemsSpawn(spawned.Select(s => s.Traveler).ToList());
        }

        for (int i = spawnedItems.Count - 1; i >= 0; i--)
        {
            var item = spawnedItems[i];
            if (item.Traveler.GetPositionInSequence().tangentValue < travelerDistance - dumpBehindDistance)
            {
                spawnedItems.RemoveAt(i);
                item.Dump();
                if (OnItemDump != null) OnItemDump(item.Traveler);
            }
        }
    }

    void ReadyNextPattern()
    {
        if (currentSegment == null)
        {
            StartSegment(segments[0]);
        }
        else if (++entryTime >= currentSegment.patternEntries[entryIndex].times)
        {
            entryTime = 0;
            if (++entryIndex >= currentSegment.patternEntries.Count)
            {
                entryIndex = 0;
                if (++segmentLoop >= currentSegment.loops)
                {
                    string nextID = currentSegment.GetRandomNextSegmentID();
                    StartSegment(segments.FirstOrDefault(s => s.id == nextID) ?? currentSegment);
                }
            }
        }

        string patternID = currentSegment.patternEntries[entryIndex].GetRandomPatternID();
        currentPattern = ItemsPatternsLibrary.Get().GetPattern(patternID);
        currentPattern.OnReadComplete += Pattern_OnReadComplete;
        currentPattern.SetReady(nextPatternDistance);
    }

    void StartSegment(ItemsSegment segment)
    {
        currentSegment = segment;
        segmentLoop = 0;
        entryIndex = 0;
        entryTime = 0;
        segmentsStarts.Add(new KeyValuePair<float, string>(nextPatternDistance, segment.id));
    }

    void Pattern_OnReadComplete(float lastItemDistance)
    {
        currentPattern.OnReadComplete -= Pattern_OnReadComplete;
        currentPattern = null;
        nextPatternDistance = lastItemDistance + patternsGap;
    }

    /// <summary>
    /// Id of the segment the distance lies in ("" before the first one).
    /// </summary>
    public string GetInfo(float distance)
    {
        string info = string.Empty;
        foreach (var start in segmentsStarts)
        {
            if (start.Key <= distance) info = start.Value;
        }
        return info;
    }

    public List<string> GetSegmentsIDs()
    {
        return segments.Select(s => s.id).ToList();
    }

    #region IDataChanged implementation
    public event GenericEventHandler OnDataChanged;

    public void DataChanged()
    {
        foreach (var segment in segments) segment.DataChanged();
        if (OnDataChanged != null) OnDataChanged();
    }
    #endregion
}
