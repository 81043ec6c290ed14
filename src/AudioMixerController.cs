/*
 * Drives two exposed AudioMixer parameters from the app settings. Current values are applied in
 * Start, and later changes arrive through the settings events subscribed in Awake and removed in
 * OnDestroy. The two name fields must match the parameter names exposed on the mixer.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerController : MonoSingleton<AudioMixerController>
{
	#region Fields
	public AudioMixer audioMixer;

	Settings settings;

	public string backgroundMusicVolumeName = "BackgroundMusicVolume";

	public string sfxVolumeName = "SFXVolume";
	#endregion

	#region Lifecycle
	protected override void Awake()
	{ 
		base.Awake();

		if (audioMixer == null)
			throw new System.InvalidOperationException("audioMixer can not be null. It must be assigned in the inspector.");

		// The settings come from the AppModel singleton, so it must exist before this Awake runs.
		settings = MonoSingleton<AppModel>.Get().settings;

		settings.OnSFXVolumeChange += Settings_OnSFXVolumeChange;
		settings.OnBackgroundMusicVolumeChange += Settings_OnMusicVolumeChange;
	}

	private void Start()
	{
		audioMixer.SetFloat(backgroundMusicVolumeName, settings.BackgroundMusicVolume);
		audioMixer.SetFloat(sfxVolumeName, settings.SFXVolume);
	}

	#endregion

	protected override void OnDestroy()
	{
		base.OnDestroy();

		settings.OnSFXVolumeChange -= Settings_OnSFXVolumeChange;
		settings.OnBackgroundMusicVolumeChange -= Settings_OnMusicVolumeChange;
	}

	#region Methods
	private void Settings_OnMusicVolumeChange(float value)
	{
		audioMixer.SetFloat(backgroundMusicVolumeName, value);
	}

	private void Settings_OnSFXVolumeChange(float value)
	{
		audioMixer.SetFloat(sfxVolumeName, value);
	}
	#endregion
}
