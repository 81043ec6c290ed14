/*
 * Keeps a counter badge in step with the achieved count that the shared achievements model
 * reports. Awake fetches the AppModel once and subscribes to achieve and collect events, and to
 * session state starts, which refresh only on StandBy. Each refresh, and every OnEnable, re-reads
 * the count and hands it to SetAchievementBadge. The badge and its text are shown only while the
 * count is positive. OnDestroy removes the same three handlers, so Awake must have run before it.
 */
using UnityEngine;
using System;
using System.Collections.Generic

;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementBadgeController : MonoBehaviour 
{

  	/// <summary>
  	/// This field also marks that setup has run: Awake subscribes only while it is null, and
  	/// OnDestroy sets it back to null.
  	/// </summary>
  	private AppModel appModel;
    public Image AchievementBadge;
  	public Text AchievementBadgeText;
  	public GameObject CollectTextAndArrow;


  	void OnEnable()
  	{
  		if (AchievementBadge == null)
        {
            throw new InvalidOperationException("AchievementBadge can not be null. It must be assigned in the inspector.");
        }
  		if (AchievementBadgeText == null)
        {
            throw new InvalidOperationException("AchievementBadgeText can not be null. It must be assigned in the inspector.");
        }
        // On an active object Awake runs before OnEnable, so appModel is already set when this
        // refresh runs.
        CheckAchievementBadge(null);
  	}

    void Awake()
    {
      if (appModel == null)
      {
        appModel = MonoSingleton<AppModel>.Get();
        appModel.achievementsModel.OnAchieve += CheckAchievementBadge;
        appModel.achievementsModel.OnCollect += CheckAchievementBadge;
        appModel.appSession.OnStateStart += AppSession_OnStateStart;
        CheckAchievementBadge(null);
      }
    }

    void OnDestroy()
    {
      appModel.achievementsModel.OnAchieve -= CheckAchievementBadge;
      appModel.achievementsModel.OnCollect -= CheckAchievementBadge;
      appModel.appSession.OnStateStart -= AppSession_OnStateStart;
      appModel = null;
    }

    /// <summary>
    /// Only the StandBy state triggers a refresh, and the args are ignored.
    /// </summary>
    void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
        if (id == AppSessionID.StandBy)
        {
            CheckAchievementBadge(null);
        }
    }

    /// <summary>
    /// The achievement argument is ignored, because the count is re-read from the model; the
    /// parameter lets this method subscribe directly to OnAchieve and OnCollect.
    /// </summary>
    public void CheckAchievementBadge(AchievementNewModel achievement)
    {
      int badgeCount = appModel.achievementsModel.CheckCurrentAchievedCount();
      SetAchievementBadge(badgeCount);
    }

		/// <summary>
		/// A count of 3 shows "3" with the badge visible. A count of 0 still writes "0" but hides
		/// both, and forces the collect arrow off. A positive count leaves the arrow as it was.
		/// </summary>
		public void SetAchievementBadge(int badgeCount)
		{
      	AchievementBadgeText.text = badgeCount.ToString();
      	if(badgeCount > 0)
      	{
        	AchievementBadge.enabled = true;
          	AchievementBadgeText.enabled = true;

      	}
      	else
      	{
        	AchievementBadge.enabled = false;
        	AchievementBadgeText.enabled = false;
        	SetCollectArrow(true);
      	}
    }

    /// <summary>
    /// With forceOff the arrow is hidden without reading the model. Otherwise it is shown only when
    /// the achieved count is positive. A null CollectTextAndArrow is skipped in both paths.
    /// </summary>
    public void SetCollectArrow(bool forceOff = false)
    {
      	if (forceOff)
      	{
      		if (CollectTextAndArrow != null) {CollectTextAndArrow.SetActive(false);}
      		return;
      	}

		    int badgeCount = appModel.achievementsModel.CheckCurrentAchievedCount();
      	if (CollectTextAndArrow != null)
      	{
      		CollectTextAndArrow.SetActive(badgeCount > 0);
      	}
	}
}
