using System;
using AdvancedInspector;
using UnityEngine;


[Serializable]
public class SettingsGraph {
    public float backgroundMusicVolume = 0f;
    public float sfxVolume = 0f;
}

/// <summary>
/// User audio settings. Volumes are mixer levels in dB: 0 is full volume and -80 is muted.
/// Saving goes through OnSave listeners, and the SettingsGraph copy is what gets serialized.
/// </summary>
[AdvancedInspector(true)]
public class Settings : MonoBehaviour, ISavableGraph, ISerializableGraph
{
    [HideInInspector]
    [SerializeField]
    float backgroundMusicVolume = 0f;

    [HideInInspector]
    [SerializeField]
    float sfxVolume = 0f;

    #region Properties
    [Inspect]
    public float BackgroundMusicVolume
    {
        get { return backgroundMusicVolume; }
        set
        {
            if (value != backgroundMusicVolume)
            {
                backgroundMusicVolume = value;

                if (OnBackgroundMusicVolumeChange != null)
                    OnBackgroundMusicVolumeChange(backgroundMusicVolume);
            }
        }
    }

    [Inspect]
    public float SFXVolume
    {
        get { return sfxVolume; }
        set
        {
            if (value != sfxVolume)
            {
                sfxVolume = value;

                if (OnSFXVolumeChange != null)
                    OnSFXVolumeChange(sfxVolume);
            }
        }
    }
    #endregion

    #region Events
    public event Action<float> OnBackgroundMusicVolumeChange;
    public event Action<float> OnSFXVolumeChange;
    public event Action OnSave;
    #endregion

    #region ISavableGraph
    public void Save()
    {
        if (OnSave != null)
            OnSave();
    }

    public object GetSerializableGraph()
    {
        return new SettingsGraph()
        {
            backgroundMusicVolume = backgroundMusicVolume,
            sfxVolume = sfxVolume
        };
    }

    public void SetSerializableGraph(object graph)
    {
        // Throws InvalidCastException if the graph is not a SettingsGraph. The fields are set
        // directly, so no change events fire on load.
        var settingsGraph = (SettingsGraph)graph;
        backgroundMusicVolume = settingsGraph.backgroundMusicVolume;
        sfxVolume = settingsGraph.sfxVolume;
    }
    #endregion
}
