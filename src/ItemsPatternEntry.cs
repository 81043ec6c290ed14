/*
 * Picks randomly among weighted pattern IDs; times holds the loop count. GetRandomPatternID
 * depends on the cached weight total, so DataChanged must run after weights change. Valid IDs come
 * from ItemsPatternsLibrary and are refetched only after OnSelect. Invalid-ID results and the
 * inspector description each have their own stale flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using System.Linq;

[Serializable]
public class ItemsPatternEntry
{
    /// <summary>
    /// Saved with the data, so picks use the total from the last DataChanged.
    /// </summary>
    [HideInInspector, SerializeField]
    float patternIDsTotalWeight;

	[Descriptor("Pattern IDs", "")]
    [Expandable, Help("GetPatternIDsHelp")]
    public List<WeightedID> weightedPatternIDs = new List<WeightedID>();

    bool validPatternIDsAreDirty = true;

    bool checkInvalidPatternIDs = true;

    List<string> validPatternIDs;
    List<string> invalidPatternIDs;

    bool descriptionIsDirty = true;

    [HideInInspector, SerializeField]
    string description = string.Empty;

	[Descriptor("Loops", "")]
    public int times = 1;

	AdvancedInspector.HelpItem GetPatternIDsHelp()
	{
        if(GetInvalidPatternIDs() != null) return new HelpItem(HelpType.Error, "Please select valid pattern ids");
        return null;
	}

    public string GetRandomPatternID()
    {
        // Weights 1 and 3 give a total of 4. A draw of 2.5 misses [0,1), lands in [1,4) and picks
        // the second ID. A draw equal to the total, or an empty list, matches no interval and
        // returns null.
        var randomNumber = UnityEngine.Random.Range(0f, patternIDsTotalWeight);
        var cumulativeWeight = 0f;
        for(int i = 0; i < weightedPatternIDs.Count; i++)
        {
            var newCumulativeWeight = cumulativeWeight + weightedPatternIDs[i].Weight;
            if(randomNumber >= cumulativeWeight && randomNumber < newCumulativeWeight)
            {
                return weightedPatternIDs[i].id;
            }
            cumulativeWeight = newCumulativeWeight;
        }

        return null;
    }

    /// <summary>
    /// Marks every cache stale. The next inspector read then refetches library IDs, rechecks
    /// validity and rebuilds the description.
    /// </summary>
    public void OnSelect()
    {
        validPatternIDsAreDirty = true;
        descriptionIsDirty = true;
        checkInvalidPatternIDs = true;
    }

    /// <summary>
    /// Recomputes the weight total first, then marks the description and validity stale. The cached
    /// list of valid IDs is kept.
    /// </summary>
    public void DataChanged()
    {
        UpdatePatternIDsTotalWeight();
        descriptionIsDirty = true;
        checkInvalidPatternIDs = true;
    }

    List<string> GetValidPatternIDs()
    {
        if(validPatternIDsAreDirty)
        {
            if(ItemsPatternsLibrary.Get() != null)
            {
                validPatternIDs = ItemsPatternsLibrary.Get().GetPatternsIDs();
            }
            else
            {
                validPatternIDs = new List<string>();
            }
            validPatternIDsAreDirty = false;
        }
        
        // Each call pushes the current valid list to every weighted ID, even when the cache was
        // fresh.
        foreach(var weightedID in weightedPatternIDs)
        {
            weightedID.UpdateValidIDs(validPatternIDs);
        }

        return validPatternIDs;
    }

    List<string> GetInvalidPatternIDs()
    {
        if(checkInvalidPatternIDs)
        {
            var hasInvalidIDs = false;

            foreach(var weightedId in weightedPatternIDs)
            {
                if(!GetValidPatternIDs().Contains(weightedId.id))
                {
                    if(invalidPatternIDs == null)
                    {
                        invalidPatternIDs = new List<string>();
                    }
                    invalidPatternIDs.Add(weightedId.id);
                    hasInvalidIDs = true;
                }
            }

            // Null means every ID is valid, which is what GetPatternIDsHelp and ToString test for.
            if(!hasInvalidIDs)
            {
                invalidPatternIDs = null;
            }

            checkInvalidPatternIDs = false;
        }
        return invalidPatternIDs;
    }

    void UpdatePatternIDsTotalWeight()
    {
        patternIDsTotalWeight = 0f;
        foreach(var weightedID in weightedPatternIDs)
        {
            patternIDsTotalWeight += weightedID.Weight;
        }

        // The second pass needs the finished sum, so each weighted ID receives the final total
        // rather than a running one.
        foreach(var weightedID in weightedPatternIDs)
        {
            weightedID.UpdateTotalWeight(patternIDsTotalWeight);
        }
    }

    string GetDescription()
    {
        if(descriptionIsDirty)
        {
            // Each ID is cut to 8 characters, and then the whole line to 80, each with "..."
            // appended when shortened.
            description = string.Format("{0} x ", times);
            for(int i = 0; i < weightedPatternIDs.Count; i++)
            {
                description += Truncate(weightedPatternIDs[i].id, 8) + ": " + weightedPatternIDs[i].Percent.ToString("P") + " | ";
            } 
            description = Truncate(description, 80); 
        }
        return description;
    }

    public string Truncate(string value, int maxChars)
    {
        // For example, Truncate("caterpillar", 8) gives "caterpil...". Strings of 8 characters or
        // fewer come back unchanged.
        return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
    }

    public override string ToString()
    {
        var invalidIDs = GetInvalidPatternIDs();

        if(invalidIDs == null)
        {
            return GetDescription();
        }
        else
        {
            return string.Format("{0}", "Please, select valid pattern ids");
        }
    }
}
