/*
 * A segment of the item sequence: pattern entries, a loop count and weighted links to possible
 * next segments. GetRandomNextSegmentID chooses the next segment in proportion to the weights,
 * using a total cached by DataChanged. Segment IDs from ItemsSequencer are cached to validate the
 * links, refreshed on DataChanged or OnSelect. The validity result sits behind its own flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;

[Serializable]
public class ItemsSegment
{
    [Help("GetIDHelp")]
    public string id;

	[Background("GetPatternEntriesColor"), Expandable]
    public List<ItemsPatternEntry> patternEntries;

    public int loops = 1;

    [SerializeField, HideInInspector]
    float nextSegmentIDsTotalWeight;

    [Expandable]
	[Help("GetNextSegmentIDsHelp")]
    public List<WeightedID> nextSegmentIDs;


	#region IDataChanged implementation
	/// <summary>
	/// Order matters: the valid-ID cache is marked stale before the entries refresh from it, and the
	/// weights total must be recomputed after they refresh.
	/// </summary>
	public void DataChanged()
	{
        if(patternEntries != null)
		    foreach(var patternEntry in patternEntries) patternEntry.DataChanged();
        
        validSegmentsIDsAreDirty = true;
        // nextSegmentIDs must be non-null here, unlike patternEntries, which is checked first.
        foreach(var weightedId in nextSegmentIDs)
        {
            weightedId.UpdateValidIDs(GetValidSegmentsIDs());
        }
        UpdateNextSegmentIDsTotalWeight();

        checkIfNextSegmentIDsAreValid = true;
	}
	#endregion

    AdvancedInspector.HelpItem GetIDHelp()
    {
        if(id == null || id == string.Empty) return new HelpItem(HelpType.Warning, "Please assign a unique id");
        return null;
    }

	Color GetPatternEntriesColor()
	{
		return Color.black;
	}

	AdvancedInspector.HelpItem GetNextSegmentIDsHelp()
	{
        if(!NextSegmentIDsAreValid) return new HelpItem(HelpType.Error, "Please select valid segment ids");
        return null;
	}

    public string GetRandomNextSegmentID()
    {
        // Weights 2, 2 and 1 give a total of 5. A draw of 4.2 passes [0,2) and [2,4) and lands in
        // [4,5), picking the third ID. A draw equal to the total returns null.
        var randomNumber = UnityEngine.Random.Range(0f, nextSegmentIDsTotalWeight);
        var cumulativeWeight = 0f;
        for(int i = 0; i < nextSegmentIDs.Count; i++)
        {
            var newCumulativeWeight = cumulativeWeight + nextSegmentIDs[i].Weight;
            if(randomNumber >= cumulativeWeight && randomNumber < newCumulativeWeight)
            {
                return nextSegmentIDs[i].id;
            }
            cumulativeWeight = newCumulativeWeight;
        }

        return null;
    }

    void UpdateNextSegmentIDsTotalWeight()
    {
        nextSegmentIDsTotalWeight = 0f;
        foreach(var weightedID in nextSegmentIDs)
        {
            nextSegmentIDsTotalWeight += weightedID.Weight;
        }

        // Runs after the sum is complete, so every weighted ID receives the same final total.
        foreach(var weightedID in nextSegmentIDs)
        {
            weightedID.UpdateTotalWeight(nextSegmentIDsTotalWeight);
        }
    }

    bool validSegmentsIDsAreDirty = true;

    bool checkIfNextSegmentIDsAreValid = true;

    List<string> validSegmentsIDs;

    List<string> GetValidSegmentsIDs()
    {
        if(validSegmentsIDsAreDirty)
        {
            if(ItemsSequencer.Get() != null)
            {
                var segmentsIDs = ItemsSequencer.Get().GetSegmentsIDs();
                // Drops an unnamed segment's null id so it cannot count as a valid link target.
                // List.Remove drops only the first null.
                if(segmentsIDs.Contains(null)) segmentsIDs.Remove(null);
                validSegmentsIDs = segmentsIDs;
            }
            else
            {
                validSegmentsIDs = new List<string>();
            }
            validSegmentsIDsAreDirty = false;
        }
        return validSegmentsIDs;
    }

    bool nextSegmentIDsAreValid;
    bool NextSegmentIDsAreValid
    {
        get
        {
            if(checkIfNextSegmentIDsAreValid)
            {
                // Starts as valid and fails at the first link whose id the sequencer does not
                // list. An empty link list counts as valid.
                nextSegmentIDsAreValid = true;

                foreach(var weightedID in nextSegmentIDs)
                {
                    if(!GetValidSegmentsIDs().Contains(weightedID.id))
                    {
                        nextSegmentIDsAreValid = false;
                        break;
                    }
                }
                checkIfNextSegmentIDsAreValid = false;
            }
            return nextSegmentIDsAreValid;
        }
    }

    /// <summary>
    /// Selection refreshes the sequencer ID cache and the validity check, but not the weight total,
    /// which only DataChanged recomputes.
    /// </summary>
    public void OnSelect()
    {
        if(patternEntries != null)
            foreach(var patternEntry in patternEntries) patternEntry.OnSelect();

        validSegmentsIDsAreDirty = true;
        checkIfNextSegmentIDsAreValid = true;
    }

    public override string ToString()
    {
        return string.Format("{0}", id != null && id != string.Empty ? id : "Please, assign a unique id");
    }
}
