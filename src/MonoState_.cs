/*
 * Defines one state for MonoStateMachine_ and holds the machine itself in stateMachine, so the
 * state can switch states directly. StartState starts the optional timer coroutine on the machine,
 * marks the state active and calls OnStart. Stop clears the flag and calls OnStop. When the timer
 * passes stateDuration, the coroutine asks the machine to go to the result of
 * ChooseAutoTransition, and that request goes through the machine's usual checks.
 */
using AdvancedInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This class is used to define a state.
// You will usually create subclasses that inherit from it.
[AdvancedInspector(true, ShowScript = false)]
public class MonoState_<T_ID, TState, TStateMachine> : ComponentMonoBehaviour
    where TState : MonoState_<T_ID, TState, TStateMachine>
    where TStateMachine : MonoStateMachine_<T_ID, TState, TStateMachine>
{
    /// <summary>
    /// Set by the machine's Initialize, which must run before StartState uses it.
    /// </summary>
    [HideInInspector]
    public TStateMachine stateMachine;

    [Expandable(true)]
    public T_ID id;

    public UpdateMode updateMode;
    public bool useTransitionConstraints;

    [Expandable(true)]
    [Inspect("GetUseTransitionConstraints")]
    public List<T_ID> transitionConstraints;

    public bool enableAutoTransition;
    [Inspect("GetEnableAutoTransition")]
    [Group("AutoTransition")]
    public float stateDuration;
    [Expandable(true)]
    [Inspect("GetEnableAutoTransition")]
    [Group("AutoTransition", 1)]
    public T_ID autoTransitionTarget;

    /// <summary>
    /// True between StartState and Stop; Stop clears it before OnStop runs.
    /// </summary>
    bool isActive;

    Coroutine autoTransition;
    float stateTime;

    public bool debug = true;

    private bool GetUseTransitionConstraints()
    {
        return useTransitionConstraints;
    }

    private bool GetEnableAutoTransition()
    {
        return enableAutoTransition;
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    public void StartState(params object[] args)
    {
        if (debug) Debug.LogFormat("{0}: Start at {1}", id, Time.time);

        if (enableAutoTransition)
            autoTransition = stateMachine.StartCoroutine(_AutoTransition(args));

        isActive = true;
        OnStart(args);
    }

    public float StateTime
    {
        get
        {
            return stateTime;
        }
    }

    IEnumerator _AutoTransition(params object[] args)
    {
        // Counts from zero on each start. Example: stateDuration 3 in Unscaled mode adds the real
        // frame time each frame until the sum reaches 3.
        stateTime = 0;
        while (stateTime < stateDuration)
        {
            switch (updateMode)
            {
                case UpdateMode.Normal:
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
            yield return null;
        }

        // Pinned to the full duration, so StateTime reads stateDuration while the switch runs
        // OnStop and the next OnStart; afterwards it is reset to zero.
        stateTime = stateDuration;
        // If the machine refuses the target because it is the same id or is outside the
        // constraints, SetState returns false and this state stays active. An unknown id throws.
        stateMachine.SetState(ChooseAutoTransition(args), args);
        stateTime = 0;
        autoTransition = null;
    }

    public bool CancelAutoTransition()
    {
        // Returns true when a timer handle is held and stops that coroutine on the machine.
        // Returns false when no auto-transition was started or it has already finished.
        if (autoTransition != null)
        {
            stateMachine.StopCoroutine(autoTransition);
            return true;
        }
        else
        {
            return false;
        }
    }

    protected virtual T_ID ChooseAutoTransition(params object[] args)
    {
        return autoTransitionTarget;
    }

    public virtual void OnStart(params object[] args)
    {
    }

    public void Stop()
    {
        if (debug) Debug.LogFormat("{0}: Stop at {1}", id, Time.time);

        isActive = false;
        OnStop();
    }

    public virtual void OnStop()
    {
    }

    public override string ToString()
    {
        return string.Format("{0}", id);
    }
}
