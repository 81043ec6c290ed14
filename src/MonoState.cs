/*
 * Defines one state that a state machine drives through StartState and Stop. StartState logs when
 * debug is on, starts the optional timer coroutine on Owner and then calls the OnStart hook. Stop
 * halts that coroutine and calls OnStop. When the timer reaches stateDuration, the state does not
 * switch itself; it raises OnRequestTransition with the chosen target, and the subscribed machine
 * decides. The coroutine handle, the timer and the pause flag are the data these calls share.
 */
using AdvancedInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This class is used to define a state.
// You will usually create subclasses that inherit from it.
[AdvancedInspector(true, ShowScript = false)]
public class MonoState<T_ID> : ComponentMonoBehaviour
{
    [Expandable(true)]
    public T_ID id;

    /// <summary>
    /// Selects which clock _AutoTransition adds each step; Fixed also makes it wait per physics
    /// step instead of per frame.
    /// </summary>
    public UpdateMode updateMode;

    /// <summary>
    /// Read by the machine: when true, SetState refuses any target id that is not listed in
    /// transitionConstraints.
    /// </summary>
    public bool useTransitionConstraints;
    [Expandable(true)]
    [Inspect("GetUseTransitionConstraints")]
    public List<T_ID> transitionConstraints;

    public bool enableAutoTransition;

    [Inspect("GetEnableAutoTransition")]
    [Group("AutoTransition")]
    [Help("GetStateDurationHelp")]
    public float stateDuration;
    [Expandable(true)]
    [Inspect("ShowAutoTransitionTarget")]
    [Group("AutoTransition", 1)]
    public T_ID autoTransitionTarget;

    /// <summary>
    /// Handle of the running auto-transition, kept so Stop can halt it; it is null once the
    /// coroutine has finished.
    /// </summary>
    Coroutine _autoTransition;
    float stateTime;
    /// <summary>
    /// While true, _AutoTransition keeps yielding but adds no time, so the state stays put until
    /// resumed.
    /// </summary>
    bool autoTransitionIsPaused;

    public bool debug = true;

    private bool GetUseTransitionConstraints()
    {
        return useTransitionConstraints;
    }

    private bool GetEnableAutoTransition()
    {
        return enableAutoTransition;
    }

    /// <summary>
    /// Feeds the inspector help box for stateDuration. When a subclass returns false from
    /// UseAutoTransitionTarget, the target comes from its own ChooseAutoTransition, so a warning
    /// names that class and the target field is hidden.
    /// </summary>
    private HelpItem GetStateDurationHelp()
    {
        if (UseAutoTransitionTarget())
        {
            return null;
        }
        else
        {
            return new HelpItem(HelpType.Warning, String.Format("Auto-transition target is defined inside the class {0}", this.GetType()).ToString());
        }
    }

    private bool ShowAutoTransitionTarget()
    {
        return GetEnableAutoTransition() && UseAutoTransitionTarget();
    }

    protected virtual bool UseAutoTransitionTarget()
    {
        return true;
    }

    protected virtual void OnDestroy()
    {
        OnRequestTransition = null;
    }

    public void StartState(params object[] args)
    {
        if (debug) Debug.LogFormat("{0}: Start at {1} with args.length={2}", id, Time.unscaledTime, args.Length);

        // Runs on Owner rather than on this component; the machine sets Owner to itself in
        // Initialize.
        if (enableAutoTransition)
            _autoTransition = Owner.StartCoroutine(_AutoTransition(args));

        OnStart(args);
    }

    public float StateTime
    {
        get
        {
            return stateTime;
        }
    }

    public void PauseAutoTransition()
    {
        autoTransitionIsPaused = true;
    }

    public void ResumeAutoTransition()
    {
        autoTransitionIsPaused = false;
    }

    IEnumerator _AutoTransition(params object[] args)
    {
        // Counts from zero on each start. Example: stateDuration 2 in Normal mode at 60 frames per
        // second adds about 0.0167 per frame, so the loop ends after roughly 120 frames. A
        // duration of zero or less skips the loop entirely.
        stateTime = 0;
        while (stateTime < stateDuration)
        {
            if (!autoTransitionIsPaused)
            {
                switch (updateMode)
                {
                    case UpdateMode.Normal:
                        // Each branch adds one step's worth of the chosen clock. Fixed waits for
                        // each physics step and adds fixedDeltaTime once per step.
                        stateTime += Time.deltaTime;
                        break;
                    case UpdateMode.Unscaled:
                        stateTime += Time.unscaledDeltaTime;
                        break;
                    case UpdateMode.Fixed:
                        stateTime += Time.fixedDeltaTime;
                        break;
                    case UpdateMode.Smooth:
                        stateTime += Time.smoothDeltaTime;
                        break;
                }
            }
            yield return updateMode == UpdateMode.Fixed ? new WaitForFixedUpdate() : null;
        }
        // One more frame passes after the duration is reached before the target is chosen.
        yield return null;

        // store autotransition since it could change during state transition:
        var tempAutoTransitionTarget = ChooseAutoTransition(args);

        if (debug) Debug.LogFormat("{0}: Auto transitioning to {1} with args.length={2}", id, tempAutoTransitionTarget, args.Length);

        // Only raises the event; with no subscriber nothing happens and this state stays active.
        RequestTransition(tempAutoTransitionTarget, args);

        stateTime = 0;
        _autoTransition = null;
    }

    public delegate void StateMachineEvent(T_ID id, params object[] args);
    public event StateMachineEvent OnRequestTransition;

    protected virtual void RequestTransition(T_ID id, params object[] args)
    {
        if (OnRequestTransition != null) OnRequestTransition(id, args);
    }

    /// <summary>
    /// Subclasses can override this to pick the target from args; the default returns the inspector
    /// field.
    /// </summary>
    protected virtual T_ID ChooseAutoTransition(params object[] args)
    {
        return autoTransitionTarget;
    }

    public virtual void OnStart(params object[] args)
    {
    }

    public void Stop()
    {
        // Cleared first so that a pause does not carry over into the next StartState.
        autoTransitionIsPaused = false;
        if (_autoTransition != null)
            Owner.StopCoroutine(_autoTransition);

        if (debug) Debug.LogFormat("{0}: Stop at {1}", id, Time.unscaledTime);
        OnStop();
    }

    public virtual void OnStop()
    {
    }

    public override string ToString()
    {
        return String.Format("{0}", id);
    }
}
