using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// An id with a relative weight for roulette selection. Percent is the weight's share of the total
/// given by UpdateTotalWeight; UpdateValidIDs feeds the inspector's id picker.
/// </summary>
[Serializable]
public class WeightedID
{
    [Restrict("GetValidIDs")]
    public string id;

    [SerializeField]
    float weight = 1f;

    [HideInInspector, SerializeField]
    float totalWeight;

    List<string> validIDs = new List<string>();

    List<string> GetValidIDs()
    {
        return validIDs;
    }

    public float Weight
    {
        get { return weight; }
    }

    /// <summary>
    /// Share of the total weight, e.g. weight 1 of a total 4 gives 0.25; 0 while the total is 0.
    /// </summary>
    public float Percent
    {
        get { return totalWeight > 0f ? weight / totalWeight : 0f; }
    }

    public void UpdateValidIDs(List<string> validIDs)
    {
        this.validIDs = validIDs;
    }

    public void UpdateTotalWeight(float totalWeight)
    {
        this.totalWeight = totalWeight;
    }
}
