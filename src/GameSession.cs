/*
 * Wraps a state machine keyed by GameStateID with named calls that each forward to SetState,
 * passing the argument that state needs: a tutorial type, GameVars, AppVars or a scene name.
 * StartSession picks between the intro tutorial and Ready, so a session can begin either way.
 */
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector(true)]
public class GameSession : MonoStateMachine<GameStateID, GameState>
{
    public void StartSession( bool runIntroFTUE ){
        if (runIntroFTUE)
            RunFTUE(FTUE_Type.Intro);
        else
            SetReady();
    }

//  State Calls
    public void RunFTUE( FTUE_Type ftueType )       { SetState(GameStateID.FTUE, ftueType ); }
    public void SetReady()                          { SetState(GameStateID.Ready); }
    public void Play()                              { SetState(GameStateID.Playing); }
    public void Pause()                             { SetState(GameStateID.Paused); }
    public void Resume()                            { SetState(GameStateID.Resuming); }
    public void ResultsScreen()                     { SetState(GameStateID.ResultScreen); }
    public void Defeat( GameVars gameVars )         { SetState(GameStateID.BeingDefeated, gameVars); }
    public void Lose( GameVars gameVars )           { SetState(GameStateID.Lost, gameVars); }
    /// <summary>
    /// When there are no lives and no unlock, the call does nothing and the current state stays.
    /// </summary>
    public void Reset( AppVars appVars )            {
        if (appVars.Lives > 0 || appVars.IsUnlocked == true)
            SetState(GameStateID.Resetting, appVars);
    }
    public void GoAway( string targetScene )        { SetState(GameStateID.GoingAway, targetScene); }

    public void PromptContinue(){ SetState( GameStateID.PromptingContinue ); }
    /// <summary>
    /// These calls act on the PromptingContinue state object's auto transition without changing the
    /// current state.
    /// </summary>
    public void PauseContinue(){ GetState(GameStateID.PromptingContinue).PauseAutoTransition(); }
    public void ResumeContinue(){ GetState(GameStateID.PromptingContinue).ResumeAutoTransition(); }
}
