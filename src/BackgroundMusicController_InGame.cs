/*
 * Pauses and resumes the shared background music as the game session changes state, subscribing in
 * Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class BackgroundMusicController_InGame : MonoBehaviour {
    public GameController gameModel;

    BackgroundMusic backgroundMusic;


    void Awake () {
        if (gameModel == null) throw new System.InvalidOperationException ("gameMode can not be null. It must be assigned in the inspector.");
        gameModel.gameSession.OnStateStart += GameSession_OnStateStart;

        backgroundMusic = AppModel.Get().backgroundMusic;
    }


    void OnDestroy () {
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
    }


    void GameSession_OnStateStart (GameStateID state, object[] args) {

        // Paused pauses the music, the four listed states resume it, and any other state leaves it
        // as it is.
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
