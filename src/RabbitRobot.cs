/*
 * Rabbit vehicle that jumps on press when grounded and glides while the press is held during
 * descent. A press calls Jump, which sets an upward normal velocity, plays jump2 and starts a
 * coroutine that waits for the velocity to turn negative. Then Fall eases the animation back and,
 * if still held, StartGlide removes normal acceleration and fixes a constant descent speed.
 * Release or landing calls StopGlide, which restores gravity. The flags jumpingOrGliding, falling
 * and gliding, plus two coroutine handles, carry the state between these calls.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;
using AdvancedInspector;
using System.Collections.Generic;

/// <summary>
/// Rabbit vehicle main class.
/// </summary>
public class RabbitRobot : AbstractVehicle
{

    public ParticleSystem leftJet, rightJet;

    /// <summary>
    /// The jump velocity.
    /// </summary>
    public float jumpVelocity = 30;

    /// <summary>
    /// The glide velocity.
    /// </summary>
    public float glideVelocity = -6;

    /// <summary>
    /// Boolean flag for the jumping-or-gliding state.
    /// </summary>
    bool jumpingOrGliding;

    /// <summary>
    /// Boolean flag for the falling state.
    /// </summary>
    bool falling;

    /// <summary>
    /// base.Init runs first so gameController is set. OnDestroy removes these handlers, so Init
    /// must have run before destruction.
    /// </summary>
    public override void Init(GameController gameControl)
    {

        base.Init(gameControl);

        //We listen to both collider bellow feet to know when the player is over ground or air.
        pathKinematics.OnGroundEnter += PathKinematics_OnGroundEnter;
        pathKinematics.OnGroundExit += PathKinematics_OnGroundExit;


        EnableJets(false);



    }

    /// <summary>
    /// Handle of the pending delayed jet change, so a new schedule can stop the old one.
    /// </summary>
    Coroutine scheduleEnableJets;

    void OnEnable()
    {
        //At this moment there's a bug that causes the vehicle to enter here BEFORE anything else, so that animation is not yet set
        if(skeletonAnimation.state != null) EvalAnimation();
        else StartCoroutine(_LateOnEnable());    
    }

    IEnumerator _LateOnEnable()
    {
        yield return null;
        EvalAnimation();
    }

    /// <summary>
    /// On the ground, replays walk at the current speed (the speed is reassigned unchanged). In the
    /// air, starts jump2 at a fixed track time instead of from its start.
    /// </summary>
    void EvalAnimation()
    {
        if (pathKinematics.IsGrounded) Walk(pathKinematics.pathVelocity.tangentValue);
        else skeletonAnimation.state.SetAnimation(0, "jump2", false).TrackTime = 0.8333333f;

    }

    protected override void OnDestroy()
    {

        base.OnDestroy();
        pathKinematics.OnGroundEnter -= PathKinematics_OnGroundEnter;
        pathKinematics.OnGroundExit -= PathKinematics_OnGroundExit;
    }

    /// <summary>
    /// Landing ends any glide, which restores gravity, and clears falling. It then picks walk when
    /// moving forward, else Stop. It is ignored while the object is inactive.
    /// </summary>
    void PathKinematics_OnGroundEnter()
    {


        if (gameObject.activeInHierarchy)
        {
            StopGlide();
            falling = false;

            if (pathKinematics.pathVelocity.tangentValue > 0)
            {
                Walk(pathKinematics.pathVelocity.tangentValue);

            }
            else Stop();
        }
    }

    void PathKinematics_OnGroundExit()
    {
    }

    public void Stop()
    {
    }

    public void Walk()
    {
        Walk(pathKinematics.pathVelocity.tangentValue);
    }

    /// <summary>
    /// Also writes the tangent velocity. Walk() passes the current value, so only this overload can
    /// change speed.
    /// </summary>
    public void Walk(float velocity)
    {
        skeletonAnimation.timeScale = 1;

        skeletonAnimation.state.SetAnimation(0, "walk", true);

        pathKinematics.pathVelocity.tangentValue = velocity;
    }

    public void SetOutOfFuel()
    {
        StopJumpOrGlide();
        StartCoroutine(_Brake());
    }

    /// <summary>
    /// Linear slowdown over 1.8 s. From speed 10, at 0.9 s the speed is 5 and the animation
    /// timeScale is 0.5. The last lerp step is below 1, so speed is forced to 0 after the loop.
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
    /// jumpingOrGliding marks a held press. It is set even when neither a jump nor a glide starts,
    /// and further presses do nothing until StopJumpOrGlide clears it.
    /// </summary>
    public void StartJumpOrGlide()
    {

        if (!jumpingOrGliding)
        {
            skeletonAnimation.timeScale = 1;

            if (pathKinematics.IsGrounded) //Walking or grounded are basically the same in this context.
            {
                Jump();

            }
            else if (falling)
            {
                StartGlide();
            }

            jumpingOrGliding = true;
        }

    }

    public event System.Action OnJump;

    /// <summary>
    /// Event handler is attached to this jump's track entry only, so later animations do not
    /// trigger it.
    /// </summary>
    void Jump()
    {
        pathKinematics.pathVelocity.normalValue = jumpVelocity;


        TrackEntry jumpEntry = skeletonAnimation.state.SetAnimation(0, "jump2", false);
        jumpEntry.Event += JumpEntry_Event;

        StartCoroutine(_EvaluateFalling(jumpEntry));

        if (OnJump != null) OnJump();
    }

    public void StopJumpOrGlide()
    {

        if (jumpingOrGliding)
        {
            jumpingOrGliding = false;

            StopGlide();
        }

    }

    /// <summary>
    /// At the jumpTop event, while still rising, eases this track's speed to 0 over 0.2 s, holding
    /// the pose until descent begins.
    /// </summary>
    void JumpEntry_Event(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "jumpTop" && pathKinematics.pathVelocity.normalValue > 0)
        {
            AnimateTimeScale(trackEntry, 0, 0.2f);
        }
    }

    /// <summary>
    /// Polls every frame; a normal velocity of exactly 0 still counts as rising. Once it turns
    /// negative, Fall resumes the animation, and a glide starts only if the press is still held.
    /// </summary>
    IEnumerator _EvaluateFalling(TrackEntry jumpEntry)
    {
        while(pathKinematics.pathVelocity.normalValue >= 0)
        {
            yield return null;
        }

        Fall(jumpEntry);

        if (jumpingOrGliding) StartGlide();
    }

    void Fall(TrackEntry jumpEntry)
    {
        AnimateTimeScale(jumpEntry, 0.7f, 0.2f);
        falling = true;
    }

    void EnableJets(bool value)
    {
        CancelScheduleEnableJets();
    }

    /// <summary>
    /// Stops any earlier schedule first, so only the latest request takes effect.
    /// </summary>
    void ScheduleEnableJets(bool value, float delay)
    {
        if(scheduleEnableJets != null) StopCoroutine(scheduleEnableJets);
        scheduleEnableJets = StartCoroutine(_ScheduleEnableJets(value, delay));
    }

    void CancelScheduleEnableJets()
    {
        if(scheduleEnableJets != null) StopCoroutine(scheduleEnableJets);
    }

    IEnumerator _ScheduleEnableJets(bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        EnableJets(value);
        scheduleEnableJets = null;
    }

    /// <summary>
    /// The gliding flag makes StartGlide and StopGlide act once per transition, so each of their
    /// events fires once.
    /// </summary>
    bool gliding;
    public event System.Action OnStartGlide;
    /// <summary>
    /// Zero normal acceleration and a fixed negative velocity give a constant descent: with the
    /// default -6 it falls 6 units per second along the normal. Jets are scheduled 0.2 s later.
    /// </summary>
    void StartGlide()
    {

        if (!gliding)
        {
            pathKinematics.pathAcceleration.normalValue = 0;
            pathKinematics.pathVelocity.normalValue = glideVelocity;
            skeletonAnimation.state.SetAnimation(0, "Glide", true);

            ScheduleEnableJets(true, 0.2f);

            gliding = true;

            if (OnStartGlide != null) OnStartGlide();
        }
    }

    public event System.Action OnStopGlide;
    /// <summary>
    /// Restores plain gravity from physicsParameters and shows jump2 at the same fixed track time
    /// used in EvalAnimation.
    /// </summary>
    void StopGlide()
    {

        if (gliding)
        {
            pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity;
            skeletonAnimation.state.SetAnimation(0, "jump2", false).TrackTime = 0.8333333f;
            EnableJets(false);

            gliding = false;

            if (OnStopGlide != null) OnStopGlide();
        }

    }


    /// <summary>
    /// Handle of the running time-scale fade. A new fade stops the previous one so two fades never
    /// fight over a track.
    /// </summary>
    Coroutine animateTimeScale;

    void AnimateTimeScale(TrackEntry trackEntry, float timeScale, float duration)
    {
        if (animateTimeScale != null) StopCoroutine(animateTimeScale);
        animateTimeScale = StartCoroutine(_AnimateTimeScale(trackEntry, timeScale, duration));
    }

    /// <summary>
    /// Time advances before each lerp, so the first frame already moves. From 1 to 0 over 0.2 s
    /// with 0.05 s frames, the values are 0.75, 0.5, 0.25, then exactly 0.
    /// </summary>
    IEnumerator _AnimateTimeScale(TrackEntry trackEntry, float timeScale, float duration)
    {
        float time = 0;
        float startTimeScale = trackEntry.TimeScale;

        while (time < duration)
        {
            time += Time.deltaTime;
            trackEntry.TimeScale = Mathf.Lerp(startTimeScale, timeScale, time / duration);
            yield return null;
        }

        trackEntry.TimeScale = timeScale;
        animateTimeScale = null;
    }

    protected void Start()
    {
        Stop();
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
        StartJumpOrGlide();
    }

    protected override void OnRelease()
    {
        StopJumpOrGlide();
    }

    /// <summary>
    /// If the button is already held when the vehicle reappears, the missed press is replayed.
    /// </summary>
    protected override void OnEnableVehicle()
    {
        gameObject.SetActive(true);
        if (gameController.playerInput.IsPressed) StartJumpOrGlide();
    }

    /// <summary>
    /// Clears the held and glide state so it does not carry over to the next enable.
    /// </summary>
    protected override void OnDisableVehicle()
    {
        gameObject.SetActive(false);
        StopJumpOrGlide();
    }
}
