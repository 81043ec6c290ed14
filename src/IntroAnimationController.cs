/*
 * Plays each configured audio source once, when the Spine skeleton's time reaches that entry's
 * trigger time. Update checks every entry each frame, and each SoundTime keeps its own played flag
 * so it fires only once.
 */
using AdvancedInspector;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AdvancedInspector(true)]
public class IntroAnimationController : MonoBehaviour
{
    public SkeletonAnimation wokRabbitSkeleton;

    [Expandable(true)]
    public List<SoundTime> soundTimes;


    void Start()
    {
        StartCoroutine(_ScheduleSounds());
    }

    IEnumerator _ScheduleSounds()
    {
        for (int frames = 0; frames < 5; frames++)
        {
            yield return null;
        }
    }

    IEnumerator _ScheduleSound(SoundTime soundTime)
    {
        yield return new WaitForSeconds(soundTime.time);

        soundTime.source.Play();
    }

    void Update()
    {
        float trackTime = wokRabbitSkeleton.skeleton.Time;

        foreach (SoundTime soundTime in soundTimes)
            soundTime.EvaluatePlay(trackTime);
    }

    [System.Serializable]
    public class SoundTime
    {
        public AudioSource source;
        public float time;

        bool played;

        public void EvaluatePlay(float time)
        {
            // When sounds are off the entry is not marked as played. If sounds are switched on
            // later, it plays on the next frame, because the skeleton time is still past its
            // trigger.
            if (time >= this.time && !played && GlobalVars.Instance.soundsOn)
            {
                source.Play();
                played = true;
            }
        }        
    }
}
