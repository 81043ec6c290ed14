using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;

/// <summary>
/// Dog vehicle main class.
/// </summary>
public class DogRobot : AbstractVehicle
{

    public ParticleSystem[] dustParticles;

    /// <summary>
    /// The jump velocity.
    /// </summary>
    public float jumpVelocity = 30;

    /// <summary>
    /// The glide velocity.
    /// </summary>
    public float glideVelocity = -6;

    /// <summary>
    /// Boolean flag for the jumping state.
    /// </summary>
    bool jumping;

    /// <summary>
    /// base.Init runs first so gameController is set before ground events are subscribed. OnDestroy
    /// relies on this order.
    /// </summary>
    public override void Init(GameController gameControl)
    {

        base.Init(gameControl);

        //We listen to both collider bellow feet to know when the player is over ground or air.
        pathKinematics.OnGroundEnter += PathKinematics_OnGroundEnter;
        pathKinematics.OnGroundExit += PathKinematics_OnGroundExit;
        

    }
    protected override void OnDestroy()
    {

        base.OnDestroy();

        pathKinematics.OnGroundEnter -= PathKinematics_OnGroundEnter;
        pathKinematics.OnGroundExit -= PathKinematics_OnGroundExit;
    }

    void Start()
    {
        Stop();
    }

    /// <summary>
    /// Landing plays the run loop when moving forward and calls Stop otherwise. It is ignored while
    /// the object is inactive.
    /// </summary>
    void PathKinematics_OnGroundEnter()
    {

        if(gameObject.activeInHierarchy)
        {

            if (pathKinematics.pathVelocity.tangentValue > 0)
            {
                Walk();

            }
            else Stop();
        }
    }

    void PathKinematics_OnGroundExit()
    {
    }

    void Update()
    {
    }

    public void Stop()
    {
    }

    /// <summary>
    /// Resets timeScale to 1 because braking lowers it; without this the run loop could stay
    /// frozen.
    /// </summary>
    public void Walk()
    {
        skeletonAnimation.timeScale = 1;

        skeletonAnimation.state.SetAnimation(0, "run", true);

    }

    public void SetOutOfFuel()
    {
        StopJumpOrGlide();
        StartCoroutine(_Brake());
    }

    /// <summary>
    /// Speed and animation speed fall linearly together over 1.8 s. From speed 10, at 0.9 s the
    /// speed is 5 and timeScale is 0.5. Speed is then forced to exactly 0.
    /// </summary>
    IEnumerator _Brake()
    {
        float time = 0;
        float duration = 1.8f;

        float speed = pathKinematics.pathVelocity.tangentValue;

        while (time < duration)
        {
            pathKinematics.pathVelocity.tangentValue = Mathf.Lerp(speed, 0, time / duration);
            skeletonAnimation.timeScale = Mathf.Lerp(1, 0, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        pathKinematics.pathVelocity.tangentValue = 0;
    }

    /// <summary>
    /// jumping marks a held press: a jump starts only when grounded, and repeated presses are
    /// ignored until StopJumpOrGlide clears the flag.
    /// </summary>
    public void StartJumping()
    {

        if (!jumping)
        {
            skeletonAnimation.timeScale = 1;

            if (pathKinematics.IsGrounded) //Walking or grounded are basically the same in this context.
            {
                Jump();

            }

            jumping = true;
        }

    }

    public event System.Action OnJump;

    /// <summary>
    /// The jump animation plays at 0.7 speed, and a coroutine watches for the start of the descent.
    /// </summary>
    void Jump()
    {
        pathKinematics.pathVelocity.normalValue = jumpVelocity;


        TrackEntry jumpEntry = skeletonAnimation.state.SetAnimation(0, "jump", false);
        jumpEntry.TimeScale = 0.7f;
        StartCoroutine(_EvaluateFalling(jumpEntry));

        if (OnJump != null) OnJump();
    }

    public void StopJumpOrGlide()
    {

        if (jumping)
        {
            jumping = false;


        }

    }



    /// <summary>
    /// Polls each frame; Fall runs only once the normal velocity drops below zero.
    /// </summary>
    IEnumerator _EvaluateFalling(TrackEntry jumpEntry)
    {
        while (pathKinematics.pathVelocity.normalValue >= 0)
        {
            yield return null;
        }

        Fall(jumpEntry);
    }

    void Fall(TrackEntry jumpEntry)
    {

    }




    Coroutine animateTimeScale;
    /// <summary>
    /// Stops any running fade first so only one changes a track at a time.
    /// </summary>
    void AnimateTimeScale(TrackEntry trackEntry, float timeScale, float duration)
    {
        if(animateTimeScale != null) StopCoroutine(animateTimeScale);
        animateTimeScale = StartCoroutine(_AnimateTimeScale(trackEntry, timeScale, duration));
    }

    /// <summary>
    /// Time advances before the lerp, and the final assignment lands exactly on the target.
    /// </summary>
    IEnumerator _AnimateTimeScale(TrackEntry trackEntry, float timeScale, float duration)
    {
        float time = 0;
        float startTimeScale = trackEntry.TimeScale;

        while(time < duration)
        {
            time += Time.deltaTime;
            trackEntry.TimeScale = Mathf.Lerp(startTimeScale, timeScale, time/duration);
            yield return null;
        }

        trackEntry.TimeScale = timeScale;
        animateTimeScale = null;
    }

    protected override void OnReady()
    {
        Stop();
    }

    protected override void OnPlaying()
    {
        Walk();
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
        StartJumping();
    }

    protected override void OnRelease()
    {
        StopJumpOrGlide();
    }

    protected override void OnEnableVehicle()
    {
        gameObject.SetActive(true);
    }

    protected override void OnDisableVehicle()
    {
        gameObject.SetActive(false);
    }
}
