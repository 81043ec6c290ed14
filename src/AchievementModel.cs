/*
 * Holds one achievement's display data and its achieved flag, raising OnAchieved only when the
 * flag first turns true. The flag is exposed as a one-key dictionary graph so a save system can
 * store and restore it. Inspector buttons for Achieve and Unachieve appear only while the
 * serialized debug flag is set. Save itself stores nothing and only raises OnSave for its
 * subscribers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AdvancedInspector;


[System.Serializable]
public class AchievementModel : ISavableGraph
{
    public string id;
    public string name;
    public Sprite icon;
    public string notCompletedDescription;
    public string completedDescription;
    public int achievementVariable;

    public int rewardAmount;

    [SerializeField]
    private bool debug;

    [HideInInspector]
    [SerializeField]
    private bool achieved;

    [Inspect("GetDebug")]
    public bool Achieved
    {
        get
        {
            return achieved;
        }
    }

    [Inspect("GetDebug")]
    public void Achieve()
    {
        // A second call changes nothing and does not raise OnAchieved again.
        if(!achieved)
        {
            achieved = true;

            if (OnAchieved != null)
            {
                OnAchieved(achieved);
            }
        }
    }

    [Inspect("GetDebug")]
    [Spacing(5)]
    void Unachieve()
    {
        // Clears the flag without raising any event.
        if(achieved)
        {
            achieved = false;
        }
    }

    bool GetDebug()
    {
        return debug;
    }

    public override string ToString()
    {
        return string.Format("{0}", name);
    }

    public string GetCompletedDescription()
    {
        // achievementVariable fills the {0} placeholder; for example "Jump {0} times" with 10
        // becomes "Jump 10 times".
        return string.Format(completedDescription, achievementVariable);
    }

    public string GetNotCompletedDescription()
    {
        return string.Format(notCompletedDescription, achievementVariable);
    }

    public event Action<bool> OnAchieved;

    public event Action OnSave;

    public void Save()
    {
        if (OnSave != null)
        {
            OnSave();
        }
    }

    public object GetSerializableGraph()
    {
        var properties = new Dictionary<string, object> {
				{ "achieved",       achieved }
            };

        return properties;
    }

    public void SetSerializableGraph(object graph)
    {
        // The cast throws if graph is not this dictionary type, and the indexer throws if the
        // "achieved" key is missing.
        var properties = (Dictionary<string, object>)graph;

        achieved = (bool)properties["achieved"];
    }
}
