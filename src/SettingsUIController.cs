/*
 * Backs the settings panel. On each enable it sets the music and sound toggles from the stored
 * volumes, where a volume of -80 means the toggle is on and sound is off, and shows the app
 * version. The toggle handlers write volumes and GlobalVars flags. Closing saves both and restores
 * the previous button and back-button state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;


using System;

public class SettingsUIController : MonoBehaviour
{
    public Toggle musicToggle;
	public Toggle soundFXToggle;
	public Text titleText;
    public Button PlayButton;
    public Text VersionText;
	private AppModel appModel;
	Coroutine updateSFXVolumeCoroutine;

	void Awake()
	{
		if (musicToggle == null)
		{
			throw new Exception("No musicToggle was assigned.");
		}
		
		if (soundFXToggle == null)
		{
			throw new Exception("No soundFXToggle was assigned.");
		}

		if (titleText == null)
		{
			throw new Exception("No titleText was assigned.");
		}

		appModel = MonoSingleton<AppModel>.Get();
	}

    void OnEnable()
    {
        if (GlobalVars.Instance.FIRETV)
        {
            // Select the button after a couple of frames so it will override the home button select
            StartCoroutine(SelectButtonLater());
        }
        SetDefaultValues();
    }
    IEnumerator SelectButtonLater()
    {
        // Let the current frame pass
        yield return null;

        // Deselect first since selecting is ignored when it is already the current selected object
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(musicToggle.gameObject);
    }
	void SetDefaultValues()
    {
		// The toggle being on means muted: a volume of exactly -80 turns it on, and any other
		// value turns it off.
		musicToggle.isOn = (appModel.settings.BackgroundMusicVolume == -80f) ?  true : false;
		soundFXToggle.isOn = (appModel.settings.SFXVolume == -80f) ? true : false;

        VersionText.text = "v" + Application.version;
    }
	public void MusicToggleChanged(bool toggleOn)
	{
		// On gives a volume of -80 and musicOn false; off gives 0 and musicOn true.
		appModel.settings.BackgroundMusicVolume = toggleOn ? -80 : 0;
		if (appModel.settings.BackgroundMusicVolume == 0)
        {
            GlobalVars.Instance.musicOn = true;
        }
        else
        {
            GlobalVars.Instance.musicOn = false;
        }
    }

	public void SoundToggleChanged(bool toggleOn)
	{
		if (toggleOn)
        {
            // Muting waits 0.3 real seconds before writing the volume; the handle is kept so an
            // unmute can cancel it.
            updateSFXVolumeCoroutine = StartCoroutine(_UpdateSFXVolume(-80, .3f));
            GlobalVars.Instance.soundsOn = false;
        }
        else
        {
            // Unmuting stops a pending mute first, so a quick on-then-off does not end with the
            // volume at -80.
            if (updateSFXVolumeCoroutine != null)
            {
                StopCoroutine(updateSFXVolumeCoroutine);
            }
            appModel.settings.SFXVolume = 0;
            GlobalVars.Instance.soundsOn = true;
        }
    }

	IEnumerator _UpdateSFXVolume(float value, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);

		appModel.settings.SFXVolume = value;
	}

	public void CloseButtonClick()
	{
		appModel.appSession.CloseSettings();
		// Both the settings and the GlobalVars data are persisted on close.
		appModel.settings.Save();

		GlobalVars.Instance.SaveData();
        GoogleAnalyticsController.reportSettingsExitEvent();

        // Go back to the previously selected option
        ButtonSelectorController.Instance.SelectButton();

        // Reset the back button state
        BackButtonController.Instance.SetMenuStateToPrevState();
    }

    public void OnShowTutorialButtonClick()
    {
        // Resets and saves the first-time state so the tutorial plays again, then closes settings
        // and loads the Game scene only if the lives check allows play.
        appModel.ftue.Reset();
        appModel.ftue.Save();
        appModel.appSession.CloseSettings();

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
            appModel.sceneLoader.LoadSceneAsync("Game", true);
        }
        else
        {
            GoogleAnalyticsController.reportUnlockPopupScreen();
        }
    }
}
