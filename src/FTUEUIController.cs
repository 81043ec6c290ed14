using UnityEngine;

/// <summary>
/// The intro tutorial screen, shown while the session is in FTUE. The FTUE state ends by itself
/// after its duration or by the play button; when it ends the intro is marked complete and saved,
/// so later runs skip it.
/// </summary>
[RequireComponent(typeof(GameSessionUI))]
public class FTUEUIController : MonoBehaviour
{
    public GameController gameModel;

    GameSessionUI gameSessionUI;
    bool initialized;

    void WillDisable()
    {
        Initialize();
    }

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!initialized)
        {
            gameSessionUI = GetComponent<GameSessionUI>();
            gameSessionUI.OnStateStop += GameSessionUI_OnStateStop;
            initialized = true;
        }
    }

    void OnDestroy()
    {
        gameSessionUI.OnStateStop -= GameSessionUI_OnStateStop;
    }

    void GameSessionUI_OnStateStop(GameStateID id)
    {
        FTUE ftue = MonoSingleton<AppModel>.Get().ftue;
        ftue.introComplete = true;
        ftue.Save();
    }

    public void OnPlayButtonClick()
    {
        gameModel.gameSession.SetReady();
    }
}
