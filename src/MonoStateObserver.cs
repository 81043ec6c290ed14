/*
 * Listens to a MonoStateMachine and reacts when any id in targetStates starts or stops, through
 * the overridable StateStart and StateStop hooks and its own public events. Stop notifications
 * also arm an optional start delay. Leaving a state listed in previousStates stores the delay at
 * the same index, and the next start of a target state waits that long in a coroutine before
 * firing. This relies on the machine raising OnStateStop for the old state before OnStateStart for
 * the new one. The StateMachine property moves the subscriptions when the machine is replaced.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;

// NOTE: when destroying your state machine (or the state objects themselves), remember to detach your observers or you may have a memory leak.

// This class can be inherited by classes that need to be notified of state machine events
[AdvancedInspector(true)]
public class MonoStateObserver<T_ID, T_State, T_StateMachine> : MonoBehaviour, IDataChanged 
    where T_State : MonoState<T_ID>
    where T_StateMachine : MonoStateMachine<T_ID, T_State>
{
    [SerializeField]
    T_StateMachine stateMachine;

    /// <summary>
    /// Ids this observer reacts to. Starts and stops of other ids are ignored, though their stops
    /// still set startDelay.
    /// </summary>
    public List<T_ID> targetStates;

    /// <summary>
    /// Clock used to count down a start delay, with the same four modes as a state's timer.
    /// </summary>
    public UpdateMode updateMode;
    public bool useStartDelays;
    [Group("Start Delays", 1)]
    [Collection(Sortable = false, AlwaysExpanded = true, Size = 0)]
    [Inspect("GetUseStartDelays", 2)]
    public List<T_ID> previousStates;
    [Group("Start Delays")]
    [Collection(Sortable = false, AlwaysExpanded = true, Size = 0)]
    [Inspect("GetUseStartDelays", 2)]
    public List<float> previousStatesDelays;

    /// <summary>
    /// Set on every stop notification and consumed by the next target start, which resets it to
    /// zero.
    /// </summary>
    private float startDelay;

    public delegate void StateStartEvent(T_ID id, params object[] args);
    public delegate void StateStopEvent(T_ID id);


    public T_StateMachine StateMachine
    {
        get
        {
            return stateMachine;
        }
        set
        {
            // Assigning a different machine detaches from the old one and attaches to the new one.
            // Assigning the same machine does nothing, so handlers are never added twice.
            if (value != stateMachine)
            {
                if (stateMachine != null)
                    DetachStateMachine(stateMachine);

                stateMachine = value;

                if (stateMachine != null)
                    AttachStateMachine(stateMachine);
            }
        }
    }

    void AttachStateMachine(T_StateMachine stateMachine)
    {
        stateMachine.OnStateStart += StateMachine_OnStateStart;
        stateMachine.OnStateStop += StateMachine_OnStateStop;
    }

    void DetachStateMachine(T_StateMachine stateMachine)
    {
        stateMachine.OnStateStart -= StateMachine_OnStateStart;
        stateMachine.OnStateStop -= StateMachine_OnStateStop;
    }

    protected virtual void Awake()
    {
        // Serialized values bypass the setter, so the machine assigned in the inspector is
        // attached here.
        if (stateMachine != null)
            AttachStateMachine(stateMachine);
    }

    protected virtual void OnDestroy()
    {
        OnStateStart = null;
        OnStateStop = null;
        // Goes through the setter, so the machine's events drop this observer's handlers.
        StateMachine = null;
    }

    private bool GetUseStartDelays()
    {
        return useStartDelays;
    }

    public event GenericEventHandler OnDataChanged;
    public void DataChanged()
    {
    }

    [Group("Start Delays")]
    [Inspect("GetUseStartDelays", 1)]
    public void AddDelay()
    {
        // Appends a new T_ID from its parameterless constructor (the default for value types),
        // paired with a zero delay.
        previousStates.Add(Activator.CreateInstance<T_ID>());
        previousStatesDelays.Add(0);
        if (OnDataChanged != null) OnDataChanged();
    }

    [Group("Start Delays")]
    [Spacing(4)]
    [Inspect("GetUseStartDelays", 1)]
    public void RemoveDelay()
    {
        if (previousStates.Count > 0)
        {
            previousStates.RemoveAt(previousStates.Count - 1);
        }
        if (previousStatesDelays.Count > 0)
        {
            previousStatesDelays.RemoveAt(previousStatesDelays.Count - 1);
        }
        if (OnDataChanged != null) OnDataChanged();
    }

    public event StateStartEvent OnStateStart;
    void StateMachine_OnStateStart(T_ID id, params object[] args)
    {
        if (targetStates.Contains(id))
        {
            if (startDelay > 0)
            {
                // Activated first because Unity cannot start a coroutine on an inactive
                // GameObject.
                gameObject.SetActive(true);
                StartCoroutine(_ScheduleOnStateStart(id, args, startDelay));
                // Cleared at once, so a later start that has no new stop before it runs
                // immediately.
                startDelay = 0;
            }
            else
            {
                StateStart(id, args);
                if (OnStateStart != null) OnStateStart(id, args);
            }
        }
    }

    public event StateStopEvent OnStateStop;
    void StateMachine_OnStateStop(T_ID id)
    {
        if (targetStates.Contains(id))
        {
            StateStop(id);
            if (OnStateStop != null) OnStateStop(id);
        }

        if (useStartDelays)
        {
            // Example: previousStates [A] with delays [1.5]. Leaving A sets startDelay to 1.5, so
            // if B is in targetStates and starts next, its StateStart runs after 1.5 seconds on
            // the chosen clock. IndexOf picks the first A if the id is listed twice.
            if (previousStates.Contains(id))
            {
                var stateIndex = previousStates.IndexOf(id);
                startDelay = previousStatesDelays[stateIndex];
            }
            else
            {
                startDelay = 0;
            }
        }
        else
        {
            startDelay = 0;
        }
    }

    IEnumerator _ScheduleOnStateStart(T_ID id, object[] args, float duration)
    {
        var time = 0f;
        while (time < duration)
        {
            switch (updateMode)
            {
                case UpdateMode.Normal:
                    time += Time.deltaTime;
                    break;
                case UpdateMode.Unscaled:
                    time += Time.unscaledDeltaTime;
                    break;
                case UpdateMode.Fixed:
                    time += Time.fixedDeltaTime;
                    break;
                case UpdateMode.Smooth:
                    time += Time.smoothDeltaTime;
                    break;
            }
            // Fixed mode waits for each physics step; the other modes wait one frame.
            yield return updateMode == UpdateMode.Fixed ? new WaitForFixedUpdate() : null;
        }

        startDelay = 0;
        StateStart(id, args);
        if (OnStateStart != null) OnStateStart(id, args);
    }

    protected virtual void StateStart(T_ID id, params object[] args)
    {

    }

    protected virtual void StateStop(T_ID id)
    {

    }
}
