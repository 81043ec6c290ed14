/*
 * Controls the pause menu. On enable it marks the global game state as Pause, publishes PlayButton
 * to ButtonSelectorController, and on Fire TV selects PlayButton a frame later. Every app-session
 * state start also reselects PlayButton at once. The buttons route to the game session, the app
 * session, analytics and BackButtonController. The two toggles map to the saved music and effects
 * volumes, with on stored as -80 and off as 0. Initialize must run before any other member that
 * uses appModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof (HiddenUI))]
public class PauseUIController : MonoBehaviour
{
    public GameController gameModel;
    public Text titleText;
    public Text livesText;
    public GameObject livesObject;
    public Button storeButton;
    public Toggle musicToggle;
    public Toggle soundFXToggle;
	public Button PlayButton;

    AppModel appModel;
    bool initialized;
    Coroutine updateSFXVolumeCoroutine;

    void Awake()
    {
        // Initialize assigns appModel, so it has to run before the subscription that dereferences
        // appModel.appSession.
        Initialize();
        appModel.appSession.OnStateStart += AppSession_OnStateStart;
    }

	void OnEnable()
	{
		if (GlobalVars.Instance.FIRETV)
		{
			StartCoroutine(SelectButtonLater());
		}

		// Runs on every enable, not just the first, so reopening the pause menu always sets the
		// state back to Pause.
		GlobalVars.Instance.GameState = GlobalVars.GameStates.Pause;
		ButtonSelectorController.Instance.PlayButton = PlayButton; // need this for the EscapeButtonController

	}

    void OnDestroy()
    {
        appModel.appSession.OnStateStart -= AppSession_OnStateStart;
    }

    /// <summary>
    /// Fires for every app-session state, whatever its id or args. Unlike OnEnable, it selects
    /// PlayButton immediately, without waiting a frame or checking for Fire TV.
    /// </summary>
    void AppSession_OnStateStart(AppSessionID id, params object[] args)
    {
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(PlayButton.gameObject);

	}

	IEnumerator SelectButtonLater()
	{
		yield return null; // wait for end of frame

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(PlayButton.gameObject);
	}

    /// <summary>
    /// The initialized flag makes the checks and the singleton lookup happen once, even though
    /// Awake and WillDisable both call this method. Each required inspector reference is checked in
    /// turn, and the first missing one throws. storeButton and PlayButton are not checked.
    /// </summary>
    void Initialize()
    {
        if (!initialized)
        {
            if (gameModel == null)
            {
                throw new InvalidOperationException("gameModel can not be null. It must be assigned in the inspector.");
            }

            if (titleText == null)
            {
                throw new Exception("No titleText was assigned.");
            }

            if (livesText == null)
            {
                throw new Exception("No livesText was assigned.");
            }

            if (livesObject == null)
            {
                throw new Exception("No livesObject was assigned.");
            }

            if (musicToggle == null)
            {
                throw new Exception("No musicToggle was assigned.");
            }

            if (soundFXToggle == null)
            {
                throw new Exception("No soundFXToggle was assigned.");
            }                        

            appModel = MonoSingleton<AppModel>.Get();
            initialized = true;
        }
    }

    void WillDisable()
    {
        Initialize();
    }
	
	void Start ()
    {        
        // The toggle shows on only when the stored volume is exactly -80. Any other value,
        // including 0, shows it off, which mirrors MusicToggleChanged and SoundToggleChanged.
        musicToggle.isOn = (appModel.settings.BackgroundMusicVolume == -80f) ? true : false;
        soundFXToggle.isOn = (appModel.settings.SFXVolume == -80f) ? true : false;
    }    

    public void HomeButtonClick()
    {        
        gameModel.gameSession.GoAway("Home");
        GoogleAnalyticsController.reportMainMenuScreen();
        GoogleAnalyticsController.reportHomePauseButtonEvent();
        appModel.achievementsModel.SaveAchievements();
        BackButtonController.Instance.SetMainMenu();
        BackButtonController.Instance.SetPrevMainMenu();
    }

    /// <summary>
    /// Resets the session and saves achievements before asking whether lives remain. When the check
    /// returns true, the replay screen is reported by unlock status and the back states become
    /// StandBy. When it returns false, the back states go to the main menu and the unlock popup
    /// screen is reported.
    /// </summary>
    public void ReplayButtonClick()
    {        
        gameModel.gameSession.Reset(appModel.appVars);
        appModel.achievementsModel.SaveAchievements();
        bool replay = appModel.appSession.CheckLivesOrStartLivesMenu(appModel.appVars);
        if ( replay)
		{
			if ( !appModel.appVars.IsUnlocked)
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
            BackButtonController.Instance.SetMainMenu();
            BackButtonController.Instance.SetPrevMainMenu();
            GoogleAnalyticsController.reportUnlockPopupScreen();
        }
        GoogleAnalyticsController.reportReplayPauseButtonEvent();
    }

    /// <summary>
    /// The global state goes back to Game before the session resumes. The free or unlocked screen
    /// is chosen from gameUnlocked, where 0 counts as free and any other value as unlocked.
    /// </summary>
    public void PlayButtonClick()
    {
        GlobalVars.Instance.GameState = GlobalVars.GameStates.Game;
        gameModel.gameSession.Resume();
        if (GlobalVars.Instance.gameUnlocked == 0)
        {
            GoogleAnalyticsController.reportGameplayFreeScreen();
        }
        else
        {
            GoogleAnalyticsController.reportGameplayUnlockedScreen();
        }
    }

    public void SettingsButtonClick()
    {
        appModel.appSession.OpenSettings();        
        GoogleAnalyticsController.reportSettingsPauseButtonEvent();
        BackButtonController.Instance.SetSettings();
        // The previous state is set to StandBy, not the main menu, so going back from Settings
        // returns to the paused game. The store and achievements handlers below do the same.
        BackButtonController.Instance.SetPrevStandBy();
    }

    public void StoreButtonClick()
    {
        appModel.appSession.OpenStoreMenu();        
        GoogleAnalyticsController.reportBuyMenuPauseButtonEvent();
        BackButtonController.Instance.SetStore();
        BackButtonController.Instance.SetPrevStandBy();
    }

    public void OnAchievementsButtonClick()
	{
		appModel.appSession.OpenAchievements();
        GoogleAnalyticsController.reportAchievementPauseButtonEvent();
		BackButtonController.Instance.SetAchievements();
        BackButtonController.Instance.SetPrevStandBy();
	}

    public void MusicToggleChanged(bool toggleOn)
    {
        appModel.settings.BackgroundMusicVolume = (toggleOn) ? -80 : 0;
        appModel.settings.Save();
    }

    public void SoundToggleChanged(bool toggleOn)
    {
        // Turning effects on only applies -80 after a 0.3-second delay. Turning them off stops any
        // pending delay before it can write -80, then writes 0 and saves right away.
        if (toggleOn)
        {
            updateSFXVolumeCoroutine = StartCoroutine(_UpdateSFXVolume(-80f, 0.3f));
        }
        else
        {
            if (updateSFXVolumeCoroutine != null)
            {
                StopCoroutine(updateSFXVolumeCoroutine);
            }
            appModel.settings.SFXVolume = 0f;
            appModel.settings.Save();
        }
    }

    IEnumerator _UpdateSFXVolume(float value, float delay)
    {        
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still runs out while the
        // game is paused.
        yield return new WaitForSecondsRealtime(delay);
        appModel.settings.SFXVolume = value;
        appModel.settings.Save();
    }
}
