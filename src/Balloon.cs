using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;

/// <summary>
/// Balloon vehicle main class.
/// </summary>
public class Balloon : AbstractVehicle{


	public ParticleSystem verticalJetLeft;
	public ParticleSystem verticalJetRight;


	/// <summary>
	/// Added to gravity while held; the scene gives it a positive value, above gravity's pull, so
	/// the jet lifts the balloon.
	/// </summary>
	public float jetpackForce = -200;

	public void Run()
	{
		skeletonAnimation.timeScale = 1;
	}

	/// <summary>
	/// Occurs when start propulsion.
	/// </summary>
	public event System.Action OnStartPropulsion;

	/// <summary>
	/// Starts the propulsion. This makes the balloon fly upward.
	/// </summary>
	public void StartPropulsion()
	{
		// Propulsion resumes the animation in case a brake slowed it.
		skeletonAnimation.timeScale = 1;

		// The jet is added to the base gravity instead of replacing it, so release can restore
		// plain gravity.
		pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity + jetpackForce;

		if(OnStartPropulsion != null) OnStartPropulsion();
	}

	/// <summary>
	/// Occurs when stop propulsion.
	/// </summary>
	public event System.Action OnStopPropulsion;

	/// <summary>
	/// Stops the propulsion. This makes the balloon fall down as gravity does its job.
	/// </summary>
	public void StopPropulsion()
	{


		// Goes back to base gravity from physicsParameters, not to the value held before the
		// press.
		pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity;


		if(OnStopPropulsion != null) OnStopPropulsion();
	}



	public void SetOutOfFuel()
	{
		// Propulsion is cut before braking so the balloon falls while it slows.
		StopPropulsion();
		StartCoroutine(_Brake());
		
	}

	/// <summary>
	/// Brakes linearly from the current forward speed to 0 over 1.8 s: at 0.9 s a speed of 10 has
	/// dropped to 5.
	/// </summary>
	IEnumerator _Brake()
	{
		float time = 0;
		float duration = 1.8f;

		float speed = pathKinematics.pathVelocity.tangentValue;

		while(time < duration)
		{
			pathKinematics.pathVelocity.tangentValue = Mathf.Lerp(speed, 0, time/duration);
			time += Time.deltaTime;
			yield return null;
		}

		// Exact zero at the end, since the loop can exit with a small speed left.
		pathKinematics.pathVelocity.tangentValue = 0;
	}



	public override void Init(GameController gameControl)
	{

		base.Init(gameControl);
	}

	protected override void OnReady()
    {

    }

    protected override void OnPlaying()
    {
		Run();
    }

    protected override void OnBeingDefeated()
    {
    }

    protected override void OnOutOfFuel()
    {
        SetOutOfFuel();

    }

    protected override void OnPress()
    {
        StartPropulsion();
    }

    protected override void OnRelease()
    {
        StopPropulsion();
    }

    protected override void OnEnableVehicle()
    {
        gameObject.SetActive(true);
    }

    protected override void OnDisableVehicle()
    {
        // Propulsion stops first so the shared kinematics are not left with jet force when the
        // vehicle is hidden.
        StopPropulsion();
        gameObject.SetActive(false);
    }
}
