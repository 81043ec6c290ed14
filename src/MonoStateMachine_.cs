/*
 * A state machine variant whose states hold a typed reference back to the concrete machine class,
 * passed in as TStateMachine. Initialize hands each state that reference and starts states[0].
 * States then call SetState on the machine directly when their timers finish, so there is no event
 * subscription to undo. SetState rejects the already active id with false; otherwise it looks up
 * the target, checks the current state's transition constraints and passes the switch to
 * _SetState. _SetState stops the old state and raises OnStateStop before it starts the new one and
 * raises OnStateStart.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AdvancedInspector(true)]
public class MonoStateMachine_<T_ID, TState, TStateMachine> : MonoBehaviour
    where TState : MonoState_<T_ID, TState, TStateMachine>
    where TStateMachine : MonoStateMachine_<T_ID, TState, TStateMachine>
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
            // Unlike CurrentStateID this does not call Initialize, so it reads None until
            // something has initialized the machine.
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

    public T_ID CurrentStateID
    {
        get
        {
            // Initializes on first use, so it returns the id of states[0] if nothing else has run
            // yet.
            Initialize();
            return currentState.id;
        }
    }

    bool initialized;
    TState currentState;

    [Inspect(2)]
    public bool debug = true;

    public delegate void StateMachineEvent(T_ID id, params object[] args);
    public event StateMachineEvent OnStateStart;
    public event Action<T_ID> OnStateStop;

    [Inspect(1)]
    private void SetTargetUpdateModeInAllStates()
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

    protected virtual void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!initialized)
        {
            for (int i = 0; i < states.Count; i++)
            {
                // The cast holds only when the concrete subclass passes itself as TStateMachine.
                states[i].stateMachine = (TStateMachine)this;
            }
            // states[0] is the starting state, so the list must be non-empty.
            _SetState(states[0]);
            initialized = true;
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the events are cleared; nothing here subscribed to the states, so there is nothing
        // to detach from them.
        OnStateStart = null;
        OnStateStop = null;
    }

    private void _SetState(TState value, params object[] args)
    {
        // Reference comparison: passing the same instance is a no-op. The old state's Stop and
        // OnStateStop run before the new state starts.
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
    

    public bool SetState(T_ID stateID, params object[] args)
    {
        Initialize();
        // Example: with A active, SetState(A) logs when debug is on and returns false, so an
        // auto-transition that targets its own state does nothing.
        if (stateID.Equals(CurrentStateID))
        {
            if (debug) Debug.LogFormat("State {0} is already active", CurrentStateID);
            return false;
        }

        // The lookup takes the first matching id; an id that matches no state falls through to the
        // exception below.
        var nextState = states.FirstOrDefault(s => s.id.Equals(stateID));

        if (nextState != null)
        {
            if (currentState != null)
            {
                if (currentState.useTransitionConstraints)
                {
                    // Example: A with constraints [B] accepts B and refuses C with false, leaving
                    // A active.
                    if (currentState.transitionConstraints.Contains(stateID))
                    {
                        _SetState(nextState, args);
                        return true;
                    }
                    else
                    {
                        if (debug) Debug.LogFormat("\"{0}\" is not among the allowed state transitions of the \"{1}\" state. You should either add \"{0}\" to the transition constraints or uncheck useTransitionConstraints in the \"{1}\" state.", stateID, currentState.id);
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
        throw new InvalidOperationException(string.Format("No state with id \"{0}\" was found", stateID));
    }
    

    /// <summary>
    /// These lookup helpers are protected, so only subclasses can fetch states, and each one
    /// initializes first. GetState&lt;T&gt;() matches the exact runtime type. The overloads taking
    /// an id return null when nothing matches or when the match is not a T.
    /// </summary>
    protected TState GetState(T_ID stateID)
    {
        Initialize();
        return states.FirstOrDefault(s => s.id.Equals(stateID));
    }

    protected T GetState<T>() where T : TState
    {
        Initialize();
        return states.FirstOrDefault(s => s.GetType() == typeof(T)) as T;
    }

    protected T GetState<T>(T_ID stateID) where T : TState
    {
        Initialize();
        return states.FirstOrDefault(s => s.id.Equals(stateID)) as T;
    }
}
