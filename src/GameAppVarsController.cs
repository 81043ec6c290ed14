/*
 * Passes the run's distance to the app-wide best-distance comparison and saves the app variables
 * 4.5 seconds after the session enters Lost.
 */
using UnityEngine;
using System.Collections;

public class GameAppVarsController : MonoBehaviour {
    public GameController gameModel;

    AppModel appModel;


    void Awake () {
        appModel = AppModel.Get();
        gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
    }


    void OnDestroy () {
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
    }


    void GameSession_OnStateStart (GameStateID state, object[] args) {
        if (state == GameStateID.Lost) {
            // The coroutine runs on appModel rather than on this component, so destroying this
            // component does not cancel it; WaitForSecondsRealtime also ignores Time.timeScale.
            appModel.StartCoroutine (_ScheduleCompareBestPlace (4.5f));
        }
    }

    IEnumerator _ScheduleCompareBestPlace (float delay) {
        yield return new WaitForSecondsRealtime(delay);
        appModel.appVars.CompareBestDistance (gameModel.gameVars.Distance);
        appModel.appVars.Save ();
    }
}
