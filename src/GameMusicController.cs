/*
 * Pauses the shared background music when the session enters Paused and resumes it on FTUE, Ready,
 * Resuming and GoingAway, leaving it alone on any other state.
 */
using UnityEngine;

public class GameMusicController : MonoBehaviour {
    public GameController gameModel;

    BackgroundMusic backgroundMusic;


    void Awake () {
        // Checked before subscribing, since the subscription below dereferences gameModel.
        if (gameModel == null) throw new System.InvalidOperationException ("gameMode can not be null. It must be assigned in the inspector.");
        gameModel.gameSession.OnStateStart += GameSession_OnStateStart;

        backgroundMusic = AppModel.Get().backgroundMusic;
    }


    void OnDestroy () {
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
    }


    void GameSession_OnStateStart (GameStateID state, object[] args) {

        switch (state) {
        case GameStateID.Paused:
            backgroundMusic.Pause ();
            break;

        case GameStateID.FTUE:
        case GameStateID.Ready:
        case GameStateID.Resuming:
        case GameStateID.GoingAway:
            backgroundMusic.UnPause ();
            break;
        }
    }
}
