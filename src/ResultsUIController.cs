/*
 * Drives the end-of-run results screen. When the game session enters ResultScreen, it fills the
 * banked-coin and best-distance texts, saves achievements and arms a two-frame countdown in
 * Update. After that countdown, ShowResults compares the run distance against the best and chains
 * real-time coroutines that count up the distance, then the coins, then reveal the achievement
 * badge. Button handlers route to home, replay, settings, store, achievements and promotion
 * banners, each pairing an app-session call with an analytics report and a back-button state.
 * Handlers are attached in Initialize and Awake and detached in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

using System;

[RequireComponent(typeof(HiddenUI))]
public class ResultsUIController : MonoBehaviour
{
	public GameController gameModel;
	public Text distanceText;
	public Text bestDistanceLabel;
	public Text bestDistanceText;
	public Text coinsText;
	public Text bankCoinsText;

	public Text DebugText;
	public GameObject livesObject;

	public Button storeButton;
	public Button ReplayButton;
	public Image BannerImage;

	public GameObject AchievementEarned;
	public AchievementBadgeController CollectArrow;

	/// <summary>
	/// Assigned by Initialize from the AppModel singleton; every handler below dereferences it, so
	/// Initialize must have run first.
	/// </summary>
	private AppModel appModel;
	private bool initialized;

	public ResultsBannerChooser ResultsBanner;

	/// <summary>
	/// Frames left before ShowResults runs; Update only acts while it is above zero. It is set to 2
	/// when the result screen starts, so ShowResults fires on the second Update after that.
	/// </summary>
	int CountDown = -1;
	
	void Awake()
	{
		// Initialize must come first because it assigns appModel, which the next line
		// dereferences.
		Initialize();
		appModel.appSession.OnStateStart += AppSession_OnStateStart;
	}

    void OnEnable()
    {
        if (GlobalVars.Instance.FIRETV)
        {
            // Select the button after a couple of frames so it will override the home button select
            StartCoroutine(SelectButtonLater());
        }
        // Registers Replay as the play and return button with ButtonSelectorController each time
        // this screen is enabled.
        ButtonSelectorController.Instance.PlayButton = ReplayButton;
        ButtonSelectorController.Instance.ReturnPlayButton = ReplayButton;
    }

    IEnumerator SelectButtonLater()
    {
        // Let the current frame pass
        yield return null;

        // Deselect first since selecting is ignored when it is already the current selected object
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(ReplayButton.gameObject);
    }

    void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
        // Only the results menu state re-runs the delayed selection; other app states are ignored.
        if (id == AppSessionID.ResultsMenu)
        {
            StartCoroutine(SelectButtonLater());
        }
    }

	void WillDisable()
	{
		Initialize();
	}

	/// <summary>
	/// The initialized flag makes a second call do nothing, so handlers are not subscribed twice
	/// (which would make them fire twice) and the texts are not reset again. It throws if a
	/// required Text is unassigned, before any subscription is made.
	/// </summary>
	void Initialize()
	{
		if (!initialized)
		{
			appModel = MonoSingleton<AppModel>.Get();

			if (distanceText == null)
			{
				throw new Exception("No scoreText was assigned.");
			}
			
			if (bestDistanceText == null)
			{
				throw new Exception("No highScoreText was assigned.");
			}
			
			if (bestDistanceLabel == null)
			{
				throw new Exception("No highScorelabel was assigned.");
			}

			if (coinsText == null)
			{
				throw new Exception("No coinsText was assigned.");
			}

			if (bankCoinsText == null)
			{
				throw new Exception("No scoreText was assigned.");
			}

			gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
			appModel.appVars.OnBestDistanceChange += AppVars_OnBestDistanceChange;
			appModel.appVars.OnBankCoinsChange += AppVars_OnBankCoinsChange;

			// Zeroed so no stale values show before the first result arrives.
			distanceText.text = "0";
			bestDistanceText.text = "0";
			coinsText.text = "0";
			bankCoinsText.text = "0";

			initialized = true;
		}
	}

	/// <summary>
	/// Detaches every handler added in Initialize and Awake so the model events stop calling into
	/// this destroyed component.
	/// </summary>
	void OnDestroy()
	{
		gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
		appModel.appVars.OnBestDistanceChange -= AppVars_OnBestDistanceChange;
		appModel.appVars.OnBankCoinsChange -= AppVars_OnBankCoinsChange;
		appModel.appSession.OnStateStart -= AppSession_OnStateStart;


    }

    void GameSession_OnStateStart(GameStateID state, object[] args)
	{
		// Any state change cancels a pending ShowResults; only ResultScreen re-arms it below.
		CountDown = -1;

		switch (state)
		{
        
            case GameStateID.ResultScreen:
                bankCoinsText.text = appModel.appVars.BankCoins.ToString();
                bestDistanceText.text = appModel.appVars.BestDistance.ToString("N0");

            appModel.achievementsModel.SaveAchievements();
                // Two frames: Update takes it from 2 to 1, then from 1 to 0 and calls ShowResults.
                CountDown = 2;
                ResultsBanner.SetPromotion();
                rotateAd();
                GoogleAnalyticsController.reportResultsScreen();
                break;

            case GameStateID.Resetting:
                // Cancels inflate animations still running from the last results display before
                // the next run.
                bestDistanceText.GetComponent<ScaleAnimator>().CancelAnimation(true);
                AchievementEarned.GetComponent<ScaleAnimator>().CancelAnimation(true);

            ResultsBanner.SetNextPromotion();
                break;

		}
	}

	void AppVars_OnBestDistanceChange(float bestDistance)
	{
		const float Delay1 = 0.5f;
		const float Delay2 = 1.5f;
		// Waits 0.5 + 1.5 = 2.0 real seconds, the moment the distance count-up in ShowResults
		// finishes, before refreshing and inflating the best-distance text.
		StartCoroutine(_ScheduleCompareBestDistance(Delay1 + Delay2));
	}

	IEnumerator _ScheduleCompareBestDistance(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		// Skipped if the text was hidden during the wait, so the animation is not started on an
		// inactive object.
		if (bestDistanceText.gameObject.activeInHierarchy)
        {
            bestDistanceText.text = appModel.appVars.BestDistance.ToString("N0");
            bestDistanceText.GetComponent<ScaleAnimator>().StartInflating();
        }
	}

    void AppVars_OnBankCoinsChange(int coins)
    {
        if (bankCoinsText != null)
        {
            bankCoinsText.text = coins.ToString();
        }
    }

	public void HomeButtonClick()
    {

        gameModel.gameSession.GoAway("Home");

        GoogleAnalyticsController.reportMainMenuScreen();
        GoogleAnalyticsController.reportHomeResultsButtonEvent();

        BackButtonController.Instance.SetMainMenu();
        BackButtonController.Instance.SetPrevMainMenu();
    }

    public void ReplayButtonClick()
    {
        // The session is reset before the lives check, so the reset happens whether or not the
        // player may play.
        gameModel.gameSession.Reset(appModel.appVars);

        bool canPlay = appModel.appSession.CheckLivesOrStartLivesMenu(appModel.appVars);
        if (canPlay)
        {
            if (!appModel.appVars.IsUnlocked)
            {
                GoogleAnalyticsController.reportGameplayFreeScreen();
            }
            else
            {
                GoogleAnalyticsController.reportGameplayUnlockedScreen();
            }
            BackButtonController.Instance.SetStandBy();
            BackButtonController.Instance.SetPrevStandBy();
        }
        else
        {
            // No lives: Replay stays registered as the button to return to, and the back button is
            // set as if on the main menu.
            ButtonSelectorController.Instance.PlayButton = ReplayButton;
            ButtonSelectorController.Instance.ReturnPlayButton = ReplayButton;

            BackButtonController.Instance.SetMainMenu();
            BackButtonController.Instance.SetPrevMainMenu();
            GoogleAnalyticsController.reportUnlockPopupScreen();
        }

        // Runs in both branches, clearing the per-run achievement tracking.
        appModel.achievementsModel.ResetTempAchievements();

        GoogleAnalyticsController.reportReplayResultsButtonEvent();
    }
    public void OnSettingsButtonClick()
    {
        appModel.appSession.OpenSettings();

        GoogleAnalyticsController.reportSettingsResultsButtonEvent();

        BackButtonController.Instance.SetSettings();
        BackButtonController.Instance.SetPrevStandBy();
    }

    public void StoreButtonClick()
	{
		appModel.appSession.OpenStoreMenu();

        GoogleAnalyticsController.reportBuyMenuResultsButtonEvent();

        BackButtonController.Instance.SetStore();
        BackButtonController.Instance.SetPrevStandBy();
    }

    public void OnAchievementsButtonClick()
    {
        appModel.appSession.OpenAchievements();

        GoogleAnalyticsController.reportAchievementResultsButtonEvent();

        BackButtonController.Instance.SetAchievements();
        BackButtonController.Instance.SetPrevStandBy();
    }


    public void OnBannerButtonClick()
	{
		bool backButton = true;
        // Maps the promotion chosen in AppModel to a store section: eCoins goes to coins, either
        // deal to deals, either skins entry to skins, and any other value to upgrades.
        switch (appModel.PromotionType)
		{
			case ResultsBannerChooser.PromotionTypes.eCoins:
                appModel.appSession.OpenCoinsStore();
                GoogleAnalyticsController.reportBannerCoinsStore();
				break;
			case ResultsBannerChooser.PromotionTypes.eDeal1:
			case ResultsBannerChooser.PromotionTypes.eDeal2:
                appModel.appSession.OpenDealsStore();
                GoogleAnalyticsController.reportBannerDealsStore();
				break;
			case ResultsBannerChooser.PromotionTypes.eSkins1:
			case ResultsBannerChooser.PromotionTypes.eSkins2:
                appModel.appSession.OpenSkinsStore();
                GoogleAnalyticsController.reportBannerSkinsStore();
				break;
			default:
                appModel.appSession.OpenUpgradesStore();
                GoogleAnalyticsController.reportBannerPowerupsStore();
				break;
		}

        if (backButton) {
            BackButtonController.Instance.SetStore();
		    BackButtonController.Instance.SetPrevStandBy();
        }
    }

    /// <summary>
    /// Opens the link of entry bannernum in GlobalVars.BannerList, using its TV link on Fire TV
    /// builds; bannernum must be a valid index into that list.
    /// </summary>
    public static void openURL(int bannernum)
    {
        string storeurl;
        if (GlobalVars.Instance.FIRETV)
        {
            storeurl = GlobalVars.Instance.BannerList[bannernum].bannerTVURL;
        }
        else
        {
            storeurl = GlobalVars.Instance.BannerList[bannernum].bannerURL;
        }
        Application.OpenURL(storeurl);
        GoogleAnalyticsController.reportBannerResultsButtonEvent(storeurl);
    }

    public void rotateAd()
    {
    }

    void Update()
    {
        if (CountDown > 0)
		{
            CountDown--;
            if (CountDown == 0)
            {
				ShowResults();
            }
        }
    }

	/// <summary>
	/// Refreshes the totals, then lets CompareBestDistance check the run distance against the
	/// stored best. Timings are in real seconds from here: distance waits 0.5 and counts for 1.5
	/// (done at 2.0), coins start at 2.0 and count for 1.5 (done at 3.5), and the achievement step
	/// runs at 3.5.
	/// </summary>
	void ShowResults()
	{
		bankCoinsText.text = appModel.appVars.BankCoins.ToString();
		bestDistanceText.text = appModel.appVars.BestDistance.ToString("N0");

        appModel.appVars.CompareBestDistance(gameModel.gameVars.Distance);
		// The badge stays hidden and the collect arrow stays shown until _ShowAchievementEarned
		// updates them at the end of the sequence.
		AchievementEarned.SetActive(false);
		CollectArrow.SetCollectArrow(true);

		const float Delay1 = 0.5f;
		const float Delay2 = 1.5f;

		// Distance is rounded for display, but the analytics report below floors it, so 12.6 shows
		// as 13 and is reported as 12.
		ScheduleAnimateResult(
			0,
			Mathf.RoundToInt(gameModel.gameVars.Distance),
			distanceText,
			Delay1,
			Delay2,
			"Results",
			null);

		ScheduleAnimateResult(
			0,
			gameModel.gameVars.CoinsCollected(),
			coinsText,
			(Delay1 + Delay2),
			Delay2,
			null,
			"GrabCoin");

		StartCoroutine(_ShowAchievementEarned((Delay1 + Delay2) + Delay2));

        GoogleAnalyticsController.reportGameOver(Mathf.FloorToInt(gameModel.gameVars.Distance), gameModel.itemsModel.GetCurrentSegment(gameModel.gameVars.Distance));
        GoogleAnalyticsController.reportCoinsEarned(gameModel.gameVars.CoinsAchievedThisRun, gameModel.gameVars.CoinsPickedUpThisRun, gameModel.gameVars.CoinsBouncedThisRun);

        if (GlobalVars.Instance.FIRETV)
        {
            // Select the button after a couple of frames so it will override the home button select
            StartCoroutine(SelectButtonLater());
        }
    }



    /// <summary>
    /// Thin wrapper that starts the delayed count-up coroutine.
    /// </summary>
    void ScheduleAnimateResult(
		int startValue,
		int result,
		Text text,
		float delay,
		float duration,
		string startSound,
		string countSound)
	{
		StartCoroutine(_ScheduleAnimateResult(startValue, result, text, delay, duration, startSound, countSound));
	}

	IEnumerator _ScheduleAnimateResult(
		int startValue,
		int result,
		Text text,
		float delay,
		float duration,
		string startSound,
		string countSound)
	{
		// Polls real time rather than scaled time, so a paused or slowed Time.timeScale does not
		// stall the sequence.
		float endTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}

		if (startSound != null)
		{
			MonoMultiton<SFXManager>.Get("GameSFX").PlaySFX(startSound);
		}

		// The count-up runs as its own coroutine, started once the delay and the optional start
		// sound are done.
		AnimateResult(startValue, result, text, duration, countSound);
	}

	void AnimateResult(int startValue, int result, Text text, float duration, string countSound)
	{
		StartCoroutine(_AnimateResult(startValue, result, text, duration, countSound));
	}

	/// <summary>
	/// Counts a Text from startValue to result over duration real seconds, then always ends on the
	/// exact result. When result is 0 or below, no animation or sound happens and the text is set
	/// straight to result.
	/// </summary>
	IEnumerator _AnimateResult(
		int startValue,
		int result,
		Text text,
		float duration,
		string countSound)
	{
		SFXManager sfx = MonoMultiton<SFXManager>.Get("GameSFX");

		if (result > 0)
		{
			float startTime = Time.realtimeSinceStartup;
			float endTime = startTime + duration;
			text.text = startValue.ToString();
			// Gives about ten sound ticks across the range, at least one unit apart. For example,
			// 0 to 250 gives a step of 25 (ticks at 25, 50, 75 and so on), while 0 to 7 gives a
			// step of 1.
			int step_size = (result - startValue) / 10;
			if (step_size < 1) {
				step_size = 1;
			}
			int prev_step = step_size;
			while (Time.realtimeSinceStartup < endTime)
			{
				// Mathf.Lerp clamps its fraction to 0..1 and the cast truncates, so the shown
				// value never passes result.
				int counter = (int) Mathf.Lerp(startValue, result, ((Time.realtimeSinceStartup - startTime) / duration));
				text.text = counter.ToString();
				// At most one tick plays per frame, so if the counter leaps past several steps in
				// one frame, the remaining ticks fall on later frames.
				if (countSound != null && counter >= prev_step ) {
					prev_step += step_size;
					sfx.PlaySFX(countSound);
				}

				yield return null;
			}

			// One final tick plays when the count ends.
			if (countSound != null)
			{
				sfx.PlaySFX(countSound);
			}
		}

		text.text = result.ToString();
	}

	IEnumerator _ShowAchievementEarned(float delay)
	{
		float endTime = Time.realtimeSinceStartup + delay;

		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}

		// The badge appears only if the run earned at least one achievement; the collect arrow is
		// hidden either way.
		if (gameModel.gameVars.AchievementsThisRun.Count > 0)
		{
			AchievementEarned.SetActive(true);
			AchievementEarned.GetComponent<ScaleAnimator>().Inflate();
		}

		CollectArrow.SetCollectArrow(false);
    }
}
