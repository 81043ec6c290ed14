using UnityEngine;
using Spine.Unity;
using AdvancedInspector;

/// <summary>
/// Abstract class for managing vehicles.
/// </summary>
[AdvancedInspector(true)]
public abstract class AbstractVehicle : MonoBehaviour{

	/// <summary>
	/// The game controller.
	/// </summary>
	public GameController gameController;

	/// <summary>
	/// The path transform.
	/// </summary>
	public PathTransform pathTransform;

	/// <summary>
	/// The path kinematics.
	/// </summary>
	public PathKinematics pathKinematics;

	/// <summary>
	/// The terrain sequence traveler.
	/// </summary>
	public TerrainSequenceTraveler terrainSequenceTraveler;

	/// <summary>
	/// The skeleton animation.
	/// </summary>
	public SkeletonAnimation skeletonAnimation;

	/// <summary>
	/// Parameters related to physics, common to all vehicles.
	/// </summary>
	[Expandable(true)]
	public PhysicsParameters physicsParameters;

    /// <summary>
    /// Parameters related to physics, common to all vehicles.
    /// </summary>
    [System.Serializable]
    public class PhysicsParameters
    {
        /// <summary>
        /// Determines the downward acceleration.
        /// </summary>
        public float gravity;
        /// <summary>
        /// The forward acceleration.
        /// </summary>
        public float acceleration;
        /// <summary>
        /// The ceiling.
        /// </summary>
        public float ceiling = 20;
    }

    /// <summary>
    /// Collision delegate.
    /// </summary>
    public delegate void CollisionEvent(Collider2D vehicle, Collider2D other, float angle);
    /// <summary>
    /// Occurs when a collision with the vehicle is detected.
    /// </summary>
    public event CollisionEvent OnCollision;

	/// <summary>
	/// This is called by Unity when a collision is detected. From here it will invoke OnCollision event to anyone interested in it.
	/// </summary>
	/// <param name="other">Collider2D.</param>
	protected virtual void OnTriggerEnter2D(Collider2D other) {

        // Only the x and y offset counts; depth is dropped before the angle is taken.
        var otherToThis = (Vector2)other.transform.position - (Vector2)transform.position;

        // The angle is measured from the vehicle's forward (right) axis to the other collider's
        // position.
        var angle = MathfExtensions.SignedEulerAngle(transform.right, otherToThis);
    
        // Reports the vehicle's own first Collider2D, which may not be the one that triggered.
        if (OnCollision != null) OnCollision(GetComponent<Collider2D>(), other, angle);

	}

	/// <summary>
	/// Initializes the vehicle and subscribes it to game states and player input.
	/// </summary>
	/// <param name="gameController">Game controller.</param>
	public virtual void Init(GameController gameController) {

		this.gameController = gameController;
		//We are interested in listen to game states.
		gameController.gameSession.OnStateStart += GameSession_OnStateStart;

		//We are interested in listen to player input.
		gameController.playerInput.OnPress += PlayerInput_OnPress;
		// Init must run before OnDestroy, since the unsubscribe there reads the gameController that
		// Init stores.
		gameController.playerInput.OnRelease += PlayerInput_OnRelease;

	}

    /// <summary>
    /// Unhooks the same handlers Init added so a destroyed vehicle gets no more state or input
    /// calls.
    /// </summary>
    protected virtual void OnDestroy()
    {

        gameController.gameSession.OnStateStart -= GameSession_OnStateStart;

        gameController.playerInput.OnPress -= PlayerInput_OnPress;
        gameController.playerInput.OnRelease -= PlayerInput_OnRelease;
    }

	void GameSession_OnStateStart(GameStateID state, object[] args)
	{
		// Inactive vehicles ignore state changes, so only the shown vehicle reacts.
		if(!gameObject.activeInHierarchy) return;
		
		switch(state)
		{
			//When the state changes to "Ready" it means the game is going to start moving. This is when you usually want to reset all the vehicle's variables.
			case GameStateID.Ready:

			// Shared physics is reapplied on Ready before the subclass resets, so edits made to
			// physicsParameters between runs take effect.
			UpdateSharedParameters(physicsParameters);
			OnReady();
				
			break;

			//The game is actually moving.
			case GameStateID.Playing:

			OnPlaying();

			break;

			//The vehicle got hurt, now it's moving with another animation until it dies.
			case GameStateID.BeingDefeated:

			OnBeingDefeated();

			break;

			//The vehicle ran out of fuel, currently playing fuel animation.
			case GameStateID.OutOfFuel:

			OnOutOfFuel();

			break;
		}
	}

	void PlayerInput_OnPress()
	{
		// Presses outside Playing are ignored, which keeps input out of Ready, defeat and
		// out-of-fuel states.
		if(gameController.gameSession.CurrentState == GameStateID.Playing)
		{
			OnPress();
		}
	}

	void PlayerInput_OnRelease()
	{
		if(gameController.gameSession.CurrentState == GameStateID.Playing)
		{
			OnRelease();
		}
	}

	void UpdateSharedParameters(PhysicsParameters parameters)
	{
		// Acceleration drives motion along the path and gravity the normal axis.
		pathKinematics.pathAcceleration.tangentValue = parameters.acceleration;

		pathKinematics.pathAcceleration.normalValue = parameters.gravity;

		pathKinematics.ceiling = parameters.ceiling;
	}

	protected abstract void OnReady();
	protected abstract void OnPlaying();
	protected abstract void OnOutOfFuel();
	protected abstract void OnBeingDefeated();
	protected abstract void OnPress();
	protected abstract void OnRelease();
	
	protected abstract void OnEnableVehicle();
	protected abstract void OnDisableVehicle();
}
