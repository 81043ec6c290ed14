using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Background music player: one of its tracks is the current one, and only that one plays.
/// </summary>
[AdvancedInspector(true)]
public class BackgroundMusic : MonoBehaviour
{
    public List<AudioSource> tracks;

    int currentTrack;

    Coroutine pitchAnimation;

    AudioSource CurrentTrack
    {
        get { return tracks[currentTrack]; }
    }

    /// <summary>
    /// Selects the current track; the index wraps around the list. Play starts it.
    /// </summary>
    public void PickMusic(int index)
    {
        currentTrack = MathfExtensions.RepeatInt(index, tracks.Count);
    }

    /// <summary>
    /// Plays the current track from the start and stops the others.
    /// </summary>
    public void Play()
    {
        for (int i = 0; i < tracks.Count; i++)
        {
            if (i != currentTrack)
                tracks[i].Stop();
        }
        CurrentTrack.Play();
    }

    public void Pause()
    {
        CurrentTrack.Pause();
    }

    public void UnPause()
    {
        CurrentTrack.UnPause();
    }

    /// <summary>
    /// Moves the current track's pitch to the given value over duration seconds of unscaled time,
    /// replacing a pitch animation still running.
    /// </summary>
    public void AnimatePitch(float pitch, float duration)
    {
        if (pitchAnimation != null)
            StopCoroutine(pitchAnimation);
        pitchAnimation = StartCoroutine(_AnimatePitch(CurrentTrack, pitch, duration));
    }

    IEnumerator _AnimatePitch(AudioSource track, float pitch, float duration)
    {
        float startPitch = track.pitch;
        float time = 0f;
        while (time < duration)
        {
            track.pitch = Mathf.Lerp(startPitch, pitch, time / duration);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        track.pitch = pitch;
        pitchAnimation = null;
    }
}
