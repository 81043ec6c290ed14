using AdvancedInspector;
using System.Collections;
using UnityEngine;

/// <summary>
/// Entry point for one play session; it validates its inspector references, starts the session a
/// frame late and reacts to state changes to open the results screen.
/// </summary>
public class GameController:MonoSingleton<GameController>
{
    #region Variables
//  Vars
    [Expandable(false)]
    public GameSession gameSession; //Controller That Manages All The Specific Game States During a Session
    [Expandable(false)]
    public WokRabbit wokRabbit; //Rabbit Acting As The Player
    public ItemsModel itemsModel; //Game Items Controller
    public GameVars gameVars; //Current Game Variables
    public PowerUpsModel powerUpsModel; //Game Powerups Controller
    public PlayerInput playerInput; //Game Input Manager
	#endregion

	#region HACK( GAME FOR BREAKFAST DEMO NIGHT )
    GameStateID HACKPrevState;
	#endregion



    protected override void Awake()
    {
        //Required by the MonoSingleton
        base.Awake();

        //Validate
        if (gameSession == null) { throw new System.InvalidOperationException("gameSession is null. It must be assigned in the inspector."); }
        if (wokRabbit == null) { throw new System.InvalidOperationException("wokRabbit is null. It must be assigned in the inspector."); }
        if (itemsModel == null) { throw new System.InvalidOperationException("itemsModel is null. It must be assigned in the inspector."); }
        if (gameVars == null) { throw new System.InvalidOperationException("gameVars is null. It must be assigned in the inspector."); }
        if (powerUpsModel == null) { throw new System.InvalidOperationException("powerUpsModel is null. It must be assigned in the inspector."); }
        if (playerInput == null) { throw new System.InvalidOperationException("playerInput is null. It must be assigned in the inspector."); }

        StartAfterEveryoneIsAwake();

        // Subscribed after the coroutine is started, but the coroutine waits a frame, so the
        // handler is in place before any state is set.
        gameSession.OnStateStart += GameSession_OnStateStart;
        playerInput.OnPauseResume += PlayerInput_OnPauseResume;
    }
 
    protected override void OnDestroy()
    {
		base.OnDestroy ();

        gameSession.OnStateStart -= GameSession_OnStateStart;
        playerInput.OnPauseResume -= PlayerInput_OnPauseResume;
    }
 
//  Own Methods
    void StartAfterEveryoneIsAwake(){ StartCoroutine( StartLater() ); }
    IEnumerator StartLater(){
		// Waits one frame so every other object's Awake and Start run before the rabbit is
		// initialised.
		yield return null;		//First Let Everyone Else Do Their Things
        //HACK: Because The Rabbit's Animator Play Methods were not working.
		wokRabbit.Init(this);

		// A second frame passes before the session starts, so the rabbit is initialised first.
		yield return null;
		// Runs the intro tutorial only while it has not been completed; otherwise the session goes
		// straight to Ready, or first offers a coins doubler when the player has one.
		AppModel appModel = MonoSingleton<AppModel>.Get();
		if (appModel.ftue.introComplete && appModel.storeModel.GetConsumablePowerUp("CoinsDoubler").AvailableQuantity > 0)
			gameSession.SetState(GameStateID.PromptingStartPowerUp);
		else
			gameSession.StartSession( appModel.ftue.introComplete == false );
	}

//  Event Handling
    // The pause key and the pause button pause while playing and resume while paused.
    void PlayerInput_OnPauseResume(){
        if (gameSession.CurrentState == GameStateID.Playing)
            gameSession.Pause();
        else if (gameSession.CurrentState == GameStateID.Paused)
            gameSession.Resume();
    }

    void GameSession_OnStateStart( GameStateID state, object[] args ){
				switch(state){
					// Ready moves straight on to Playing, so it lasts only one transition.
					case GameStateID.Ready:
						gameSession.Play();
                        MonoSingleton<AppModel>.Get().achievementsModel.StartPopup();
					break;
					case GameStateID.Lost:

			// Results open only when Lost follows defeat or the continue prompt; Lost reached from
			// any other state shows no results.
			if(this.HACKPrevState == GameStateID.BeingDefeated ||
					this.HACKPrevState == GameStateID.PromptingContinue)
				StartCoroutine(ResultsLater());
				break;
				}

			// Recorded after the switch so the check above sees the state before this one.
			this.HACKPrevState = state;
    }

	IEnumerator ResultsLater()
	{
		// Deferred a frame so the Lost transition finishes before another state is set.
		yield return null;
		gameSession.ResultsScreen();
	}
}
