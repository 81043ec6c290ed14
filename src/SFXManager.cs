/*
 * Plays named sound effects, each backed by a pool of AudioSources used in turn or in random
 * order. Callers go through the manager by name: GetSFX finds the first list entry with that name.
 * The entry then sets volume, pan and, in Random mode, pitch on its current source before playing
 * it. In MusicalScale mode each play raises the pitch by pitchStep until pitchScaleIterim seconds
 * pass without a play, which resets it to pitchStart. Fades and pitch resets run as coroutines on
 * the manager set through Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Manages the SFX in the game through a convenient interface.
/// </summary>
[AdvancedInspector(true)]
public class SFXManager : MonoMultiton<SFXManager>
{
    /// <summary>
    /// Chooses whether a play draws a random pitch from the pitch range or steps the pitch up on
    /// successive plays.
    /// </summary>
    public enum PitchMode
    {
        Random,
        MusicalScale
    }

    /// <summary>
    /// A class to encapsulate the association between a name and an AudioClip that is playable as a sound FX.
    /// </summary>
    [Serializable]
    public class SFX
    {
        /// <summary>
        /// Hosts this entry's coroutines, since SFX itself cannot start them. It is set by
        /// Initialize, which the manager calls for each entry.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private SFXManager manager;
        /// <summary>
        /// Source that the next Randomize and Play act on; it is advanced after each play.
        /// </summary>
        private int sourceIndex;
        private float scaledPitch;
        /// <summary>
        /// Pending reset timer. It is restarted on every MusicalScale play, so only the latest one
        /// can reset the pitch.
        /// </summary>
        private Coroutine pitchScaleIterimCoroutine;

        public string name = "SoundFX";
        public AudioSource[] sources;

        public bool randomizeSourcesOrder;

        [RangeValue(0f, 1f)]
        public RangeFloat volume = new RangeFloat(1f, 1f);
        [RangeValue(-1f, 1f)]
        public RangeFloat pan = new RangeFloat(0, 0);

        public PitchMode pitchMode;

        /// <summary>
        /// Shown in the inspector only while the named mode check returns true.
        /// </summary>
        [Inspect("PitchIsRandom")]
        [RangeValue(-2f, 2f)]
        public RangeFloat pitch = new RangeFloat(1f, 1f);

        [Inspect("PitchIsScale")]
        public float pitchStart = 0.5f;
        [Inspect("PitchIsScale")]
        public float pitchStep = 0.02f;
        [Inspect("PitchIsScale")]
        public float pitchScaleIterim = 1f;

        /// <summary>
        /// Running fades keyed by source index, so a new fade on a source stops that source's old
        /// fade first.
        /// </summary>
        private Dictionary<int, Coroutine> fadeOutCoroutines = new Dictionary<int, Coroutine>();

        /// <summary>
        /// Empty constructor needed for using the AdvancedInspector constructor functionality.
        /// </summary>
        public SFX()
        {

        }

        public SFX(SFXManager manager)
        {
            Initialize(manager);
        }

        private bool PitchIsRandom()
        {
            return pitchMode == PitchMode.Random;
        }

        private bool PitchIsScale()
        {
            return pitchMode == PitchMode.MusicalScale;
        }

        public void Initialize(SFXManager manager)
        {
            this.manager = manager;
            scaledPitch = pitchStart;
        }

        /// <summary>
        /// Running fades are stopped first so they do not keep lowering the volume set here. Volume
        /// and pan are drawn between each range's min and max; with the defaults, min equals max
        /// and the value is fixed.
        /// </summary>
        public SFX Randomize()
        {
            StopFadeOut();
            sources[sourceIndex].volume = UnityEngine.Random.Range(volume.min, volume.max);
            sources[sourceIndex].panStereo = UnityEngine.Random.Range(pan.min, pan.max);
            if (pitchMode == SFXManager.PitchMode.Random)
            {
                sources[sourceIndex].pitch = UnityEngine.Random.Range(pitch.min, pitch.max);
            }
            return this;
        }

        /// <summary>
        /// The pitch is stepped before the source plays, and the index advances afterwards, so
        /// repeated calls spread across the pool.
        /// </summary>
        public SFX Play()
        {
            if (pitchMode == SFXManager.PitchMode.MusicalScale)
            {
                NextScaledPitch();
            }
            sources[sourceIndex].Play();
            SetSourceIndex();
            return this;
        }

        /// <summary>
        /// With the defaults (start 0.5, step 0.02), three quick plays get pitches 0.52, 0.54 and
        /// 0.56. After one second without a play, the next play is 0.52 again.
        /// </summary>
        private void NextScaledPitch()
        {
            scaledPitch += pitchStep;
            sources[sourceIndex].pitch = scaledPitch;
            if(pitchScaleIterimCoroutine != null)
            {
                manager.StopCoroutine(pitchScaleIterimCoroutine);
            }
            pitchScaleIterimCoroutine = manager.StartCoroutine(StartPitchScaleIterim());
        }

        private IEnumerator StartPitchScaleIterim()
        {
            yield return new WaitForSeconds(pitchScaleIterim);
            scaledPitch = pitchStart;
        }

        /// <summary>
        /// Unlike Play, this does not step the MusicalScale pitch.
        /// </summary>
        public SFX PlayDelayed(float delay)
        {
            sources[sourceIndex].PlayDelayed(delay);
            SetSourceIndex();
            return this;
        }

        private void SetSourceIndex()
        {
            if (randomizeSourcesOrder)
            {
                // The integer Range excludes its max, giving 0 to Length-1, and it may pick the
                // source that just played.
                sourceIndex = UnityEngine.Random.Range(0, sources.Length);
            }
            else
            {
                sourceIndex = MathfExtensions.RepeatInt(++sourceIndex, sources.Length);
            }
        }

        /// <summary>
        /// Pause, UnPause and Stop act on every source in the pool, not only the current one.
        /// </summary>
        public SFX Pause()
        {
            foreach (var source in sources)
            {
                source.Pause();
            }
            return this;
        }

        public SFX UnPause()
        {
            foreach (var source in sources)
            {
                source.UnPause();
            }
            return this;
        }

        public SFX Stop()
        {
            foreach (var source in sources)
            {
                source.Stop();
            }
            return this;
        }

        public SFX FadeOut(float duration = 0.2f)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                if (fadeOutCoroutines.ContainsKey(i))
                {
                    manager.StopCoroutine(fadeOutCoroutines[i]);
                }
                fadeOutCoroutines[i] = manager.StartCoroutine(_AnimateVolume(i, sources[i], 0f, duration));
            }
            return this;
        }

        /// <summary>
        /// Lerps from the source's starting volume to the target over duration seconds of scaled
        /// time. For example, 1.0 over 0.2 s reaches 0.5 after 0.1 s. It then sets the exact
        /// target, stops the source and drops its dictionary entry. The volume parameter hides the
        /// range field here.
        /// </summary>
        private IEnumerator _AnimateVolume(int index, AudioSource source, float volume, float duration)
        {
            float time = 0;
            float startVolume = source.volume;

            while (time < duration)
            {
                source.volume = Mathf.Lerp(startVolume, volume, time / duration);
                time += Time.deltaTime;
                yield return null;
            }

            source.volume = volume;
            source.Stop();
            fadeOutCoroutines.Remove(index);
        }

        private void StopFadeOut()
        {
            for (int i = 0; i < fadeOutCoroutines.Count; i++)
            {
                manager.StopCoroutine(fadeOutCoroutines[i]);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return name;
        }
    }

    public AudioMixer audioMixer;
    /// <summary>
    /// Entries added in the inspector are built through SoundFXCtor, which binds them to this
    /// manager.
    /// </summary>
    [Expandable(true, true)]
    [Constructor("SoundFXCtor")]
    public SFX[] soundFXList;

    private SFX SoundFXCtor()
    {
        return new SFX(this);
    }

    /// <summary>
    /// Returns names in list order, or null rather than an empty array when the list is empty.
    /// </summary>
    public string[] GetSFXKeys()
    {
        string[] keys = null;
        if (soundFXList.Length > 0)
        {
            keys = new string[soundFXList.Length];
            for (int i = 0; i < soundFXList.Length; i++)
            {
                keys[i] = soundFXList[i].name;
            }
        }
        return keys;
    }

    /// <summary>
    /// Binds every serialized entry to this manager and resets its scaled pitch before any entry
    /// can start a coroutine.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        foreach (var sfx in soundFXList)
        {
            sfx.Initialize(this);
        }
    }

    /// <summary>
    /// Randomize runs before each play, so every call gets a fresh volume, pan and random pitch on
    /// the source about to play.
    /// </summary>
    public void PlaySFX(string name)
    {
        GetSFX(name).Randomize().Play();
    }

    public void PlaySFX(string name, float delay)
    {
        GetSFX(name).Randomize().PlayDelayed(delay);
    }

    public void PauseSFX(string name)
    {
        GetSFX(name).Pause();
    }

    public void UnPauseSFX(string name)
    {
        GetSFX(name).UnPause();
    }

    public void StopSFX(string name)
    {
        GetSFX(name).Stop();
    }

    public void FadeOutSFX(string name, float duration = 0.2f)
    {
        GetSFX(name).FadeOut(duration);
    }

    /// <summary>
    /// Matches names exactly, so later entries with a duplicate name are never reached. An unknown
    /// name throws rather than returning null.
    /// </summary>
    private SFX GetSFX(string name)
    {
        SFX[] sfxs = soundFXList.Where(sfx => name == sfx.name).ToArray();
        SFX foundSFX = null;
        if (sfxs.Length > 0)
        {
            foundSFX = sfxs[0];
        }
        else
        {
            throw new Exception(string.Format("No sound FX with name {0} was found.", name));
        }
        return foundSFX;
    }
}
