/*
 * Tracks tiered achievements: AchievementNewModel holds one achievement's steps, running count and
 * current step, and AchievementsModel keeps a list of them indexed by AchievementType value.
 * IncrementAchievement marks an entry achieved, raises OnAchieve and saves once the count reaches
 * the current step's goal. CollectAchievement then pays that step's reward into the bank, raises
 * OnCollect and moves to the next step. InitializeAchievements builds the list from embedded JSON,
 * and SaveAchievements and LoadAchievements keep level, count and achieved flag per entry in
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AdvancedInspector;
using SimpleJSON;

/// <summary>
/// CurrentLevel indexes AchievementSteps and can equal its Count once every step is collected,
/// which is why the description getters clamp it.
/// </summary>
[System.Serializable]
public class AchievementNewModel
{
    public string name;
    public AchievementsModel.AchievementType AchType;
    public string notCompletedDescription;
    public string completedDescription;
    public string InProgressDescription;
    public bool IsOneRun;
    [Serializable]
    public class AchievementStep
    {
        public string StepName;
        public int Goal;
        public int Reward;

    }
    public List<AchievementStep> AchievementSteps;

    public int CurrentLevel;
    public int TotalCount;
    public bool Achieved;

    public void SetStep(string stepName, int goal, int reward)
    {
        AchievementStep step = new AchievementStep();
        step.StepName = stepName;
        step.Goal = goal;
        step.Reward = reward;
        // AchievementSteps must already exist; InitializeAchievements creates it before any step
        // is added.
        AchievementSteps.Add(step);
    }

    public string GetStepName()
    {
        return AchievementSteps[CurrentLevel].StepName;
    }

    public string GetCompletedDescription()
    {
        int level = CurrentLevel;
        // Clamps to the last step once all steps are collected; for example with 3 steps and
        // CurrentLevel 3 the goal of step index 2 is shown. With no steps the level becomes -1 and
        // the index throws.
        if (level >= AchievementSteps.Count)
        {
            level = AchievementSteps.Count - 1;
        }
        return string.Format(completedDescription, AchievementSteps[level].Goal);
    }

    public string GetNotCompletedDescription()
    {
        int level = CurrentLevel;
        if (level >= AchievementSteps.Count)
        {
            level = AchievementSteps.Count - 1;
        }
        return string.Format(notCompletedDescription, AchievementSteps[level].Goal);
    }

    public string GetInProgressDescription()
    {
        // Does not clamp like the getters above, so it throws once CurrentLevel reaches the step
        // count; {0} receives the running count and {1} the current goal.
        return string.Format(InProgressDescription, TotalCount.ToString(), AchievementSteps[CurrentLevel].Goal);
    }

    public string GetRewardString()
    {
        return "Earn " + AchievementSteps[CurrentLevel].Reward.ToString();
    }

    public int GetReward()
    {
        return AchievementSteps[CurrentLevel].Reward;
    }

    /// <summary>
    /// Adds amount and returns true when the count reaches the current goal; for example goal 10,
    /// TotalCount 8 and amount 3 give 11 and true. Past the last step it always returns false, and
    /// it never advances the step itself.
    /// </summary>
    public bool IncrementAndCheck(int amount)
    {
        TotalCount += amount;
        if (CurrentLevel < AchievementSteps.Count && TotalCount >= AchievementSteps[CurrentLevel].Goal)
        {
            // One-run counts restart at zero after reaching the goal, so any further progress is
            // counted from zero.
            if (IsOneRun)
            {
                TotalCount = 0;
            }

            return true;
        }

        return false;
    }

    public void IncrementStep()
    {
        CurrentLevel += 1;
        // Caps CurrentLevel at the step count, the value meaning every step is done.
        if (CurrentLevel >= AchievementSteps.Count)
        {
            CurrentLevel = AchievementSteps.Count;
        }
    }

    public override string ToString()
    {
        return string.Format("{0}", name);
    }

    /// <summary>
    /// The reward is read before IncrementStep runs in CollectAchievement, so the collected step's
    /// reward is paid. Clearing Achieved lets the next step be reached again.
    /// </summary>
    public void Collect()
    {
        int reward = GetReward();
        MonoSingleton<AppModel>.Get().appVars.BankCoins += reward;
        Achieved = false;
    }
}


//IMPORTANT: ENUM names in this list and the Json list must match the achievements
[AdvancedInspector.AdvancedInspector(true)]
public class AchievementsModel : MonoBehaviour {
    /// <summary>
    /// Each value's integer is used as the index into AchievementList, so the order here must also
    /// match the order of entries in the list.
    /// </summary>
    public enum AchievementType
    {
        OneRunJumpOnRabbit, OneRunJumpOnTurtle, OneRunJumpOnSpider, OneRunJumpOnPrairie, OneRunCollectCoins, OneRunDistance,
        TotalJumpOnRabbit, TotalJumpOnTurtle, TotalJumpOnSpider, TotalJumpOnPrairie, TotalCollectCoins, TotalDistance
    }

    [AdvancedInspector.Expandable(true)] [SerializeField]
    public List<AchievementNewModel> AchievementList;

    private int ShowPopUp;

    public event Action<AchievementNewModel> OnAchieve;
    public event Action<AchievementNewModel> OnCollect;
    public event Action<AchievementNewModel> OnStartPopup;

    public void Awake()
    {
        // Only restores saved progress into the list already set in the inspector;
        // InitializeAchievements is not called here.
        LoadAchievements();
    }

    /// <summary>
    /// Chooses the one-run achievement with the lowest CurrentLevel, ties going to the lowest list
    /// index, and raises OnStartPopup for it. The level range comes from the first entry's step
    /// count, so the list must not be empty; if no one-run entry has a level in that range, nothing
    /// is raised.
    /// </summary>
    public void StartPopup()
    {
        if (ShowPopUp == 0)
        {
            int achievementIndex = -1;
            for (int l = 0; l < AchievementList[0].AchievementSteps.Count; l++)
            {
                for (int i = 0; i < AchievementList.Count; i++)
                {
                    if (AchievementList[i].CurrentLevel == l)
                    {
                        if (AchievementList[i].IsOneRun == true)
                        {
                            achievementIndex = i;
                            break;
                        }
                    }
                }

                if (achievementIndex >= 0)
                {
                    break;
                }
            }

            if (achievementIndex >= 0)
            {
                AchievementNewModel achievementModel = AchievementList[achievementIndex];
                if (OnStartPopup != null)
                    OnStartPopup(achievementModel);
            }
        }
    }

    public void IncrementAchievement(AchievementType id, int amount)
    {
        // The enum value doubles as the list index; values outside the list are ignored.
        int achievementIndex = (int)id;
        if (achievementIndex < 0 || achievementIndex >= AchievementList.Count) return;
        AchievementNewModel achievementModel = AchievementList[achievementIndex];
        if (achievementModel.IncrementAndCheck(amount))
        {
            // Achieved gates the event, so further increments raise OnAchieve and save only once
            // until the reward is collected.
            if (achievementModel.Achieved == false)
            {
                if (OnAchieve != null)
                    OnAchieve(achievementModel);
                achievementModel.Achieved = true;
                SaveAchievements();
            }
        }
    }

    public void CollectAchievement(AchievementType id)
    {
        int achievementIndex = (int)id;
        if (achievementIndex < 0 || achievementIndex >= AchievementList.Count) return;
        AchievementNewModel achievementModel = AchievementList[achievementIndex];
        // Only achieved entries can be collected, so a second call before the next goal does
        // nothing.
        if (achievementModel.Achieved == false) return;
        achievementModel.Collect();

        if (OnCollect != null)
            OnCollect(achievementModel);
        // The step advances after OnCollect, so listeners still see the collected step's goal and
        // reward.
        achievementModel.IncrementStep();
    }


    /// <summary>
    /// Replaces the list entirely; each entry's name must be an AchievementType name, since
    /// GetAchievementType throws otherwise.
    /// </summary>
    public void InitializeAchievements()
    {
        AchievementList = new List<AchievementNewModel>();

        AchievementJSON myJson = new AchievementJSON();

        JSONNode AchievementJson = JSON.Parse(myJson.GetJSON());

        JSONArray AchievementsArray = AchievementJson["Achievements"].AsArray;
        for (int i = 0; i < AchievementsArray.Count; i++)
        {
            AchievementNewModel achievementModel = new AchievementNewModel();
            achievementModel.name = (string)AchievementJson["Achievements"][i]["name"];
            achievementModel.AchType = GetAchievementType(achievementModel.name);
            achievementModel.notCompletedDescription = (string)AchievementJson["Achievements"][i]["notCompletedDescription"];
            achievementModel.completedDescription = (string)AchievementJson["Achievements"][i]["completedDescription"];
            achievementModel.InProgressDescription = (string)AchievementJson["Achievements"][i]["InProgressDescription"];
            // IsOneRun is set only when the JSON value equals "true".
            achievementModel.IsOneRun = AchievementJson["Achievements"][i]["IsOneRun"] == "true" ? true : false;
            achievementModel.AchievementSteps = new List<AchievementNewModel.AchievementStep>();
            JSONArray StepsArray = AchievementJson["Achievements"][i]["Steps"].AsArray;
            for (int j = 0; j < StepsArray.Count; j++)
            {
                achievementModel.SetStep((string)AchievementJson["Achievements"][i]["Steps"][j]["StepName"], AchievementJson["Achievements"][i]["Steps"][j]["Goal"], AchievementJson["Achievements"][i]["Steps"][j]["Reward"]);
            }
            AchievementList.Add(achievementModel);
        }


    }

    public void SaveAchievements()
    {
        // Builds {"achievements":[...]} by hand, each element holding list position, level, count
        // and achieved as strings, and stores it under the "Achievements" key.
        string jsonString = "{\"achievements\":";
        JSONNode achievements = new JSONArray();
        for (int i = 0; i < AchievementList.Count; i++)
        {
            // Stored as 1 or 0; LoadAchievements reads it back by comparing with 1.
            int achieved = (AchievementList[i].Achieved == true) ? 1 : 0;
            achievements.Add(SaveToJSON(i, AchievementList[i].CurrentLevel, AchievementList[i].TotalCount, achieved));
        }
        jsonString += achievements.ToString() + "}";
        PlayerPrefs.SetString("Achievements", jsonString);
        Debug.Log("JSON save: " + jsonString);

    }

    public JSONNode SaveToJSON(int index, int level, int totalCount, int achieved)
    {
        JSONNode N = new JSONObject();
        N["id"] = index.ToString();
        N["level"] = level.ToString();
        N["totalCount"] = totalCount.ToString();
        N["achieved"] = achieved.ToString();
        return N;
    }

    public void LoadAchievements()
    {
        // "nope" marks the case where nothing has been saved yet.
        string output = PlayerPrefs.GetString("Achievements", "nope");
        // With no save or a pending reset, only counts and levels are zeroed; Achieved flags keep
        // their current values. The reset flag is cleared so it applies once.
        if (output == "nope" || GlobalVars.Instance.ResetAchievements == true)
        {
            for (int i=0;i< AchievementList.Count;i++)
            {
                AchievementList[i].TotalCount = 0;
                AchievementList[i].CurrentLevel = 0;
            }
            GlobalVars.Instance.ResetAchievements = false;
        }
        else
        {
            JSONNode myAchievements = JSON.Parse(output);
            Debug.Log("JSON load: " + myAchievements.ToString());
            Debug.Log("JSON Count: " + myAchievements["achievements"].Count);
            // Entries are matched by position, not by the saved id, so the list order must be the
            // same as when it was saved.
            for (int i = 0; i < AchievementList.Count; i++)
            {
                AchievementList[i].CurrentLevel = myAchievements["achievements"][i]["level"].AsInt;
                AchievementList[i].TotalCount = myAchievements["achievements"][i]["totalCount"].AsInt;
                AchievementList[i].Achieved = myAchievements["achievements"][i]["achieved"].AsInt==1?true:false;
            }

            
        }
    }

    /// <summary>
    /// Only one-run counts are cleared; levels and Achieved flags remain.
    /// </summary>
    public void ResetTempAchievements()
    {
        for (int i = 0; i < AchievementList.Count; i++)
        {
            if (AchievementList[i].IsOneRun == true)
                AchievementList[i].TotalCount = 0;
        }
    }

    public AchievementType GetAchievementType(string aName)
    {
        // Enum.Parse throws if aName is not a defined AchievementType name.
        return (AchievementType)Enum.Parse(typeof(AchievementType), aName);
    }


    /// <summary>
    /// Counts achievements that are reached but not yet collected, since Collect clears the flag.
    /// </summary>
    public int CheckCurrentAchievedCount()
    {
        int count = 0;
        for (int i = 0; i < AchievementList.Count; i++)
        {
            if (AchievementList[i].Achieved)
                count++;
        }
        return count;
    }
}
