/*
 * Tracks scene loads and unloads, and while a scene named "Game" or "GameDealsJP" is loaded,
 * listens to the state-start event of the game session held by GameController.Get(). On the
 * Resetting state it asks the sibling SceneLoader to load "Game" asynchronously. On GoingAway it
 * loads the scene named by the event's first argument. The GameModel setter moves the subscription
 * between controllers.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

[AdvancedInspector(true)]
[RequireComponent(typeof(SceneLoader))]
public class SceneLoaderController : MonoBehaviour
{
    private SceneLoader sceneLoader;
    private GameController gameModel;

    private void Awake()
    {
        this.sceneLoader = GetComponent<SceneLoader>();
        // These static events outlive this component, so OnDestroy must remove both handlers.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
        // Going through the setter detaches the session handler, so later state changes do not
        // reach a destroyed component.
        this.GameModel = null;
    }

    private void SceneManager_sceneUnloaded(Scene arg0)
    {
        if (arg0.name == "Game" || arg0.name == "GameDealsJP")
        {
            this.GameModel = null;
        }
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name == "Game" || arg0.name == "GameDealsJP")
        {
            this.GameModel = GameController.Get();
        }
    }

    [Inspect]
    public GameController GameModel
    {
        get
        {
            return this.gameModel;
        }
        set
        {
            // Assigning the current value does nothing, so the same controller is never subscribed
            // twice.
            if (value != this.gameModel)
            {
                if (this.gameModel != null)
                {
                    this.DetachGameModel(this.gameModel);
                }
                this.gameModel = value;

                if (this.gameModel != null)
                {
                    AttachGameModel(this.gameModel);
                }
            }
        }
    }

    private void AttachGameModel(GameController gameModel)
    {
        gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
    }

    private void DetachGameModel(GameController gameModel)
    {
        gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
    }

    private void GameSession_OnStateStart(GameStateID state, object[] args)
    {
        switch (state)
        {
            case GameStateID.Resetting:
                sceneLoader.LoadSceneAsync("Game", true);
                break;
            case GameStateID.GoingAway:
                // GoingAway must carry the target scene name as a string in args[0].
                string nextScene = (string)args[0];
                sceneLoader.LoadSceneAsync(nextScene, true);
                break;
        }
    }
}
