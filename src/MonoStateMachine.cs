/*
 * Holds a list of MonoState components and keeps one of them active, beginning with the first in
 * the list. Initialize runs lazily from Awake and from every public entry point. It gives each
 * state this machine as Owner and subscribes to its transition requests, so states whose timers
 * finish route back through SetState. SetState looks the id up, applies the current state's
 * transition constraints and hands the switch to _SetState, which stops the old state before
 * starting the new one and raises OnStateStop and OnStateStart in that order.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AdvancedInspector(true)]
public class MonoStateMachine<T_ID, TState> : MonoBehaviour where TState : MonoState<T_ID>
{
    [SerializeField]
    UpdateMode targetUpdateMode;
    [SerializeField]
    [Inspect("GetDebug", 3)]
    [Expandable(true)]
    T_ID targetState;
    [SerializeField]
    [Inspect(5)]
    bool chooseBackgroundColor;
    [SerializeField]
    [Inspect("GetChooseBackgroundColor", 5)]
    Color backgroundColor;

    [Background("GetBackgroundColor")]
    [SerializeField]
    [CreateDerived]
    [Expandable(true)]
    [NoPicker]
    [Inspect(6)]
    List<TState> states;

    [Inspect]
    [Descriptor("Current State", "Current State")]
    string CurrentStateToString
    {
        get
        {
            // Calls Initialize first, so reading this starts states[0] if nothing has run yet.
            Initialize();
            if (currentState != null)
            {
                return currentState.id.ToString();
            }
            else
            {
                return "None";
            }
        }
    }


    bool initialized;
    TState currentState;

    [Inspect(2)]
    public bool debug = true;

    public delegate void StateMachineEvent(T_ID state, params object[] args);
    public event StateMachineEvent OnStateStart;
    public event Action<T_ID> OnStateStop;

    /// <summary>
    /// Copies targetUpdateMode onto every listed state so that all their timers use the same clock.
    /// </summary>
    [Inspect(1)]
    void SetTargetUpdateModeInAllStates()
    {
        for (int i = 0; i < states.Count; i++)
        {
            states[i].updateMode = targetUpdateMode;
        }
    }

    private bool GetDebug()
    {
        return debug;
    }

    [Inspect("GetDebug", 4)]
    [Spacing(0, 10)]
    bool SetTargetState()
    {
        Initialize();
        return SetState(targetState);
    }

    private bool GetChooseBackgroundColor()
    {
        return chooseBackgroundColor;
    }

    protected virtual Color GetBackgroundColor()
    {
        return backgroundColor;
    }

    public T_ID CurrentState
    {
        get
        {
            // Initialize guarantees a current state, so on first use this returns the id of
            // states[0].
            Initialize();
            return currentState.id;
        }
    }

    protected virtual void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!initialized)
        {
            for (int i = 0; i < states.Count; i++)
            {
                var state = states[i];
                state.Owner = this;
                // Each state's auto-transition requests arrive in State_OnRequestTransition.
                states[i].OnRequestTransition += State_OnRequestTransition;
            }
            // Set before _SetState, so starting states[0] may call back into anything that runs
            // Initialize without repeating the loop and the start.
            initialized = true;
            // states[0] is the starting state, so the list must hold at least one entry.
            _SetState(states[0]);
        }
    }

    protected virtual void OnDestroy()
    {
        OnStateStart = null;
        OnStateStop = null;
        // Undoes the subscriptions made in Initialize so the states no longer call into this
        // machine.
        for (int i = 0; i < states.Count; i++)
        {
            states[i].OnRequestTransition -= State_OnRequestTransition;
        }
    }

    private void State_OnRequestTransition(T_ID stateID, object[] args)
    {
        SetState(stateID, args);
    }

    /// <summary>
    /// Passing the same instance is a no-op, so re-selecting the active state neither restarts it
    /// nor raises events. Stop and OnStateStop come before the new state starts, so observers
    /// always see the stop first.
    /// </summary>
    void _SetState(TState value, params object[] args)
    {
        if (value != currentState)
        {
            if (currentState != null)
            {
                currentState.Stop();
                if (OnStateStop != null) OnStateStop(currentState.id);
            }
            currentState = value;
            if (currentState == null) throw new ArgumentNullException("value");

            currentState.StartState(args);
            if (OnStateStart != null) OnStateStart(currentState.id, args);
        }
    }

    public TState GetState(T_ID stateID)
    {
        Initialize();
        return states.FirstOrDefault(s => s.id.Equals(stateID));
    }

    public T GetState<T>() where T : TState
    {
        Initialize();
        // Matches the exact runtime type only, so a subclass of T is skipped; null comes back when
        // nothing matches.
        return states.FirstOrDefault(s => s.GetType() == typeof(T)) as T;
    }

    public T GetState<T>(T_ID stateID) where T : TState
    {
        Initialize();
        // Returns null both when the id is missing and when the matching state is not a T.
        return states.FirstOrDefault(s => s.id.Equals(stateID)) as T;
    }

    public bool SetState(T_ID stateID, params object[] args)
    {
        Initialize();
        // The first state whose id equals stateID wins, so later entries with a duplicate id are
        // unreachable.
        var nextState = states.FirstOrDefault(s => s.id.Equals(stateID));

        if (nextState != null)
        {
            if (currentState != null)
            {
                if (currentState.useTransitionConstraints)
                {
                    // Example: current state A with constraints [B] accepts B and refuses C,
                    // returning false without touching the active state. Asking for A itself
                    // returns true without restarting it, unless A is constrained and does not
                    // list its own id.
                    if (currentState.transitionConstraints.Contains(stateID))
                    {
                        _SetState(nextState, args);
                        return true;
                    }
                    else
                    {
                        if (debug) Debug.LogFormat("\"{0}\" is not among the state transitions of the \"{1}\" state, so won't go there.", stateID, currentState.id);
                        return false;
                    }
                }
                else
                {
                    _SetState(nextState, args);
                    return true;
                }
            }
            else
            {
                _SetState(nextState, args);
                return true;
            }
        }

        if (debug) Debug.LogFormat("No state with id \"{0}\" was found", stateID);
        // An unknown id throws rather than returning false, so callers must pass an id that exists
        // in states.
        throw new InvalidOperationException(string.Format("No state with id \"{0}\" was found", stateID));
    }
}
