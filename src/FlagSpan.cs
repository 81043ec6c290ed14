/*
 * A boolean flag that records when it was raised and lowered, for reading elapsed time. It can be
 * lowered by hand with Stop or after a delay through a coroutine run on the MonoBehaviour given to
 * the constructor. Only one delayed stop is pending at a time. For example, raised at 10 s:
 * ElapsedTime reads 2.5 at 12.5 s; after Stop at 14 s it stays 4.
 */
using UnityEngine;
using System.Collections;

public class FlagSpan
{

    MonoBehaviour component;
    Coroutine stopDelayed;

    bool flagValue;
    public bool Value { get { return flagValue; } }

    float startTime;
    public float StartTime { get { return startTime; } }

    float stopTime;
    public float StopTime { get { return stopTime; } }

    /// <summary>
    /// While raised this is seconds since Start; once stopped it is the span from start to stop.
    /// </summary>
    public float ElapsedTime { get { return flagValue ? Time.time - startTime : stopTime - startTime; } }



    public FlagSpan(MonoBehaviour component) {

        if(component == null) throw new System.Exception("Component can not be null");

        this.component = component;
    }

    /// <summary>
    /// Calling Start while already raised changes nothing, so the original start time is kept.
    /// </summary>
    public void Start() {

        if (!flagValue)
        {
            startTime = Time.time;
            stopTime = float.PositiveInfinity;
            flagValue = true;
        }
    }

    public void Start(float duration) {

        Start(duration, null);

    }

    /// <summary>
    /// Start() runs first and sets stopTime to infinity; the coroutine's first step then overwrites
    /// it with the planned stop time. Calling again restarts the delay but keeps the first start
    /// time.
    /// </summary>
    public void Start(float duration, System.Action stopAction) {

        Start();
        if (stopDelayed != null) component.StopCoroutine(stopDelayed);
        stopDelayed = component.StartCoroutine(StopDelayed(duration, stopAction));

    }

    IEnumerator StopDelayed(float delay, System.Action stopAction) {

        stopTime = Time.time + delay;

        yield return new WaitForSeconds(delay);

        flagValue = false;
        stopDelayed = null;
        if (stopAction != null) stopAction();
    }

    /// <summary>
    /// Cancels any pending delayed stop so it cannot fire stopAction later.
    /// </summary>
    public void Stop() {

        if(flagValue) {
            
            if(stopDelayed != null) {
            
                component.StopCoroutine(stopDelayed);
                stopDelayed = null;
            }

            stopTime = Time.time;
            flagValue = false;
        }
    }

    void Reset() {

        Stop();
        startTime = stopTime = 0;
    }
}
