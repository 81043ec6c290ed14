/*
 * Builds a GameSession by hand with four GameState components, Ready, Playing, Paused and Resuming
 * in that order. It checks transitions, auto-transitions timed by frames or fixed steps, and a
 * state observer's start delays. Build relaunches with no scene and fills the session's private
 * states list through SceneKit.Set inside Engine.Building, then lets each test adjust the states
 * before the session starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The state machine as GameSession uses it, run by the engine's frame loop.
public class StateMachineTests
{
    /// <summary>
    /// A shared static field, set by each Build and read by the test that called it.
    /// </summary>
    static GameSession session;

    static GameState State(GameObject obj, GameStateID id)
    {
        GameState state = obj.AddComponent<GameState>();
        state.id = id;
        state.transitionConstraints = new List<GameStateID>();
        return state;
    }

    static void Build(Action<GameObject, List<GameState>> setUp)
    {
        GameRun.Launch(null);
        Engine.Building(() =>
        {
            GameObject obj = new GameObject("Session");
            session = obj.AddComponent<GameSession>();
            List<GameState> states = new List<GameState>();
            foreach (GameStateID id in new[] { GameStateID.Ready, GameStateID.Playing, GameStateID.Paused, GameStateID.Resuming })
            {
                states.Add(State(obj, id));
            }
            // The list order decides the first state: Ready, at index 0, is current at start.
            SceneKit.Set(session, "states", states);
            setUp(obj, states);
        });
    }

    [Fact]
    public void StartsInFirstStateAndKeepsTransitionConstraints()
    {
        Build((obj, states) =>
        {
            states[1].useTransitionConstraints = true;
            states[1].transitionConstraints.Add(GameStateID.Paused);
        });
        Assert.Equal(GameStateID.Ready, session.CurrentState);
        session.Play();
        Assert.Equal(GameStateID.Playing, session.CurrentState);
        // Playing allows only Paused, so Ready is refused with false and the state stays Playing.
        Assert.False(session.SetState(GameStateID.Ready));
        Assert.Equal(GameStateID.Playing, session.CurrentState);
        session.Pause();
        Assert.Equal(GameStateID.Paused, session.CurrentState);
        // Lost has no GameState in this session, so setting it throws rather than returning false.
        Assert.Throws<InvalidOperationException>(() => session.SetState(GameStateID.Lost));
    }

    [Fact]
    public void AutoTransitionFollowsTheClockAndItsPause()
    {
        Build((obj, states) =>
        {
            states[3].enableAutoTransition = true;
            states[3].stateDuration = 1;
            states[3].autoTransitionTarget = GameStateID.Playing;
        });
        session.Resume();
        Engine.Run(0.5f);
        session.GetState(GameStateID.Resuming).PauseAutoTransition();
        Engine.Run(1);
        // 0.5 s is counted, then 1 s passes paused and does not count. After resuming, 0.4 s more
        // makes 0.9 s, still Resuming, and a further 0.2 s passes the 1 s duration.
        Assert.Equal(GameStateID.Resuming, session.CurrentState);
        session.GetState(GameStateID.Resuming).ResumeAutoTransition();
        Engine.Run(0.4f);
        Assert.Equal(GameStateID.Resuming, session.CurrentState);
        Engine.Run(0.2f);
        Assert.Equal(GameStateID.Playing, session.CurrentState);

        // In fixed mode the duration counts fixed steps (0.02 s each), not frames.
        session.GetState(GameStateID.Resuming).updateMode = UpdateMode.Fixed;
        session.Resume();
        // 1 s is 50 fixed steps: 0.9 s gives 45, too few, and 1.1 s gives 55.
        Engine.Run(0.9f);
        Assert.Equal(GameStateID.Resuming, session.CurrentState);
        Engine.Run(0.2f);
        Assert.Equal(GameStateID.Playing, session.CurrentState);
    }

    [Fact]
    public void ObserverWaitsItsStartDelayAfterTheNamedState()
    {
        int starts = 0;
        MonoStateObserver<GameStateID, GameState, GameSession> observer = null;
        Build((obj, states) =>
        {
            observer = new GameObject("Observer").AddComponent<MonoStateObserver<GameStateID, GameState, GameSession>>();
            observer.targetStates = new List<GameStateID> { GameStateID.Playing };
            observer.useStartDelays = true;
            observer.previousStates = new List<GameStateID> { GameStateID.Resuming };
            observer.previousStatesDelays = new List<float> { 0.5f };
            SceneKit.Set(observer, "stateMachine", session);
        });
        observer.OnStateStart += (id, args) => starts++;
        session.Play();
        // Coming from Ready, which has no delay listed, Playing's start fires at once.
        Assert.Equal(1, starts);
        session.Resume();
        session.Play();
        Engine.Run(0.4f);
        Assert.Equal(1, starts);
        Engine.Run(0.2f);
        // After Resuming the start waits 0.5 s: it has not fired at 0.4 s and has by 0.6 s.
        Assert.Equal(2, starts);
    }
}
