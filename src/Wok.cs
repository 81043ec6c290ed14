/*
 * Drives a path-following vehicle that slides along the ground and, while input is held, adds
 * jetpackForce on top of gravity in the path's normal acceleration. The base-class hooks route
 * into the public actions: OnPress and OnRelease start and stop propulsion, OnPlaying slides,
 * OnReady stops, OnOutOfFuel brakes, and OnBeingDefeated defeats. The isPropulsing flag makes each
 * propulsion start and stop apply once per change and raise its event once. Defeat mid-air polls
 * until the vehicle is grounded, then plays the defeated animation and raises OnHitGround after a
 * delay. Coin and crush events from the items model switch the face to happy.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Wok : AbstractVehicle
{
    public WokRabbitAnimationProps animationProps;
    public ParticleSystem rocket;
    public ParticleSystem verticalJetLeft;
    public ParticleSystem verticalJetRight;
    /// <summary>
    /// True from a StartPropulsion until the next StopPropulsion. Repeated presses or releases are
    /// ignored, so the acceleration and the events are not reapplied.
    /// </summary>
    private bool isPropulsing;
    /// <summary>
    /// This is added to gravity while propelling. With a gravity of g, the normal acceleration
    /// becomes g + 200 and goes back to g on release.
    /// </summary>
    public float jetpackForce = 200;
    private bool seriousFacePending;

    public void Stop()
    {
        skeletonAnimation.state.SetAnimation(0,"Waiting", true);
        animationProps.SetHairAndHat();
    }

    public void Slide()
    {
        skeletonAnimation.timeScale = 1;
        skeletonAnimation.state.SetAnimation(0,"Run", true);
        animationProps.SetHairAndHat();
    }

    public event Action OnStartPropulsion;
    public void StartPropulsion()
    {
        if (!isPropulsing)
        {
            skeletonAnimation.timeScale = 1;
            // Gravity is kept in the sum so that StopPropulsion can restore the normal
            // acceleration by writing gravity alone.
            pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity + jetpackForce;
            isPropulsing = true;
            if (OnStartPropulsion != null) OnStartPropulsion();
        }
    }

    public event Action OnStopPropulsion;
    public void StopPropulsion()
    {
        if (isPropulsing)
        {
            pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity;
            isPropulsing = false;
            if (OnStopPropulsion != null) OnStopPropulsion();
        }
    }

    /// <summary>
    /// Returns false when already grounded, in which case the defeat finishes on the spot. Returns
    /// true when airborne: _EvaluateDefeated then waits for landing and calls Defeat again, which
    /// takes the grounded branch.
    /// </summary>
    public bool Defeat()
    {
        StopPropulsion();
        if (pathKinematics.IsGrounded)
        {
            skeletonAnimation.state.SetAnimation(0,"Defeated", false);
            // Zeroing the tangent velocity halts forward travel, so the defeated pose plays in
            // place.
            pathKinematics.pathVelocity.tangentValue = 0;
            StartCoroutine(_HitGround());
            return false;
        }
        StartCoroutine(_EvaluateDefeated());
        return true;
    }

    public event Action OnHitGround;
    private IEnumerator _HitGround()
    {
        // OnHitGround listeners are notified 0.8 seconds after the grounded defeat begins.
        yield return new WaitForSeconds(0.8f);
        if (OnHitGround != null) OnHitGround();
    }

    private IEnumerator _EvaluateDefeated()
    {
        while (!pathKinematics.IsGrounded)
        {
            yield return null;
        }
        Defeat();
        yield break;
    }

    public void SetOutOfFuel()
    {
        StopPropulsion();
        animationProps.Face = WokRabbitFace.Serious;
        StartCoroutine(_Brake());
    }

    /// <summary>
    /// Ramps the tangent speed linearly from its value at the call to zero over 1.8 seconds. For
    /// example, starting at 10, the speed is Lerp(10, 0, 0.5) = 5 at 0.9 s. The loop's last
    /// fraction is below 1, so the final line pins the speed to exactly zero.
    /// </summary>
    private IEnumerator _Brake()
    {
        float time = 0;
        float duration = 1.8f;
        float speed = pathKinematics.pathVelocity.tangentValue;
        while (time < duration)
        {
            pathKinematics.pathVelocity.tangentValue = Mathf.Lerp(speed, 0, time / duration);
            time = time + Time.deltaTime;
            yield return null;
        }
        pathKinematics.pathVelocity.tangentValue = 0;
        yield break;
    }

    /// <summary>
    /// These subscriptions are matched by the unsubscriptions in OnDestroy, which uses the same
    /// gameController.
    /// </summary>
    public override void Init(GameController gameControl)
    {
        base.Init(gameControl);
        gameController.itemsModel.OnGrabCoin += ItemsModel_OnGrabCoin;
        gameController.itemsModel.OnCrushFitRabbit += ItemsModel_OnCrushFitRabbit;
    }

    private void OnEnable()
    {
        // The face change runs in a coroutine on this object, so it can only be scheduled while
        // the object is active.
        if (seriousFacePending)
        {
            ScheduleFace(WokRabbitFace.Serious, 1);
            seriousFacePending = false;
        }
    }

    protected new void Start ()
    {
        // The vehicle starts in the looping waiting animation, the same state that OnReady sets.
        Stop();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        gameController.itemsModel.OnGrabCoin -= ItemsModel_OnGrabCoin;
        gameController.itemsModel.OnCrushFitRabbit -= ItemsModel_OnCrushFitRabbit;
    }

    private void ScheduleFace(WokRabbitFace face, float delay)
    {
        StartCoroutine(_ScheduleFace(face, delay));
    }

    private IEnumerator _ScheduleFace(WokRabbitFace face, float delay)
    {
        yield return new WaitForSeconds(delay);
        animationProps.Face = face;
        yield break;
    }

    private void ItemsModel_OnGrabCoin(GameObject obj)
    {
        animationProps.Face = WokRabbitFace.Happy;
    }

    private void ItemsModel_OnCrushFitRabbit(GameObject obj)
    {
        animationProps.Face = WokRabbitFace.Happy;
    }

    protected override void OnReady()
    {
        Stop();
    }

    protected override void OnPlaying()
    {
        Slide();
    }

    protected override void OnBeingDefeated()
    {
        Defeat();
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
        gameObject.SetActive(false);
        // Propulsion is ended after deactivation, so the acceleration returns to gravity and
        // OnStopPropulsion fires if it was running.
        StopPropulsion();
    }
}
