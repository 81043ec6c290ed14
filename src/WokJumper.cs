/*
 * Drives a jumping vehicle. A press jumps when grounded, glides when falling (if the gliding
 * power-up is on), or boosts the rise shortly after an enemy bounce. A jump sets the normal
 * velocity and adds jumpBoostAcceleration to gravity while the button stays held, up to
 * jumpBoostMaxDuration. _EvaluateFalling then waits for the normal velocity to turn negative,
 * marks falling, and starts a glide if the button is still held. Ground-enter events end gliding
 * and falling, choose the run or waiting state, and fire a jump queued by an early press.
 * Short-lived flags are cleared by delayed coroutines, and power-up events toggle effects and
 * gliding.
 */
using System;
using System.Collections;
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;

[AdvancedInspector(true)]
public class WokJumper : AbstractVehicle
{
    private AppModel appModel;
    public WokRabbitAnimationProps animationProps;
    public ParticleSystem rocket;
    public ParticleSystem verticalJetLeft;
    public ParticleSystem verticalJetRight;

    public ParticleSystem freezeParticles;
    /// <summary>
    /// Each cached EmissionModule is a handle onto its particle system. Setting enabled on the
    /// cached copy therefore changes the system itself, which is what the power-up setters rely on.
    /// </summary>
    private ParticleSystem.EmissionModule freezeEmission;
    [SerializeField]
    public Color freezeTint;
    [SerializeField]
    public Color freezeBlack;

    public ParticleSystem invincibleParticles;
    private ParticleSystem.EmissionModule invincibleEmission;
    public GameObject invincibilityShield;

    public ParticleSystem accelerationParticles;
    private ParticleSystem.EmissionModule accelerationEmission;
    public GameObject accelerationShield;

    public ParticleSystem decelerationParticles;
    private ParticleSystem.EmissionModule decelerationEmission;
    public GameObject decelerationShield;

    public Color Tint
    {
        // Accessing materials gives this renderer its own material instances, so changing the
        // color does not reach other objects that share the material.
        get { return skeletonAnimation.GetComponent<MeshRenderer>().materials[0].GetColor("_Color"); }
        set { skeletonAnimation.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", value); }
    }

    public Color Black
    {
        get { return skeletonAnimation.GetComponent<MeshRenderer>().materials[0].GetColor("_Black"); }
        set { skeletonAnimation.GetComponent<MeshRenderer>().materials[0].SetColor("_Black", value); }
    }
    /// <summary>
    /// Guards Initialize, so a repeated Init does not subscribe to the ground events twice.
    /// </summary>
    private bool Isinitialized;
    /// <summary>
    /// Handle to a pending delayed jet toggle, if one was started.
    /// </summary>
    private Coroutine scheduleEnableVerticalJets;
    private bool glidingEnabled;
    /// <summary>
    /// The setter also turns the animation's vertical-jet prop on or off. While this is false,
    /// StartGlide does nothing.
    /// </summary>
    public bool GlidingEnabled
    {
        get
        {
            return glidingEnabled;
        }
        set
        {
            animationProps.VerticalJetEnabled = value;
            glidingEnabled = value;
        }
    }

    private bool freezingEnabled;
    public bool FreezingEnabled
    {
        get
        {
            return freezingEnabled;
        }
        set
        {
            freezeEmission.enabled = value;
            freezingEnabled = value;
        }
    }

    private bool invincibilityEnabled;
    public bool InvincibilityEnabled
    {
        get
        {
            return invincibilityEnabled;
        }
        set
        {
            invincibleEmission.enabled = value;
            invincibilityShield.gameObject.SetActive(value);
            invincibilityEnabled = value;
        }
    }

    private bool accelerationEnabled;
    public bool AccelerationEnabled
    {
        get
        {
            return accelerationEnabled;
        }
        set
        {
            accelerationEmission.enabled = value;
            accelerationShield.gameObject.SetActive(value);
            accelerationEnabled = value;
        }
    }

    private bool decelerationEnabled;
    public bool DecelerationEnabled
    {
        get
        {
            return decelerationEnabled;
        }
        set
        {
            decelerationEmission.enabled = value;
            decelerationShield.gameObject.SetActive(value);
            decelerationEnabled = value;
        }
    }

    /// <summary>
    /// This is the normal velocity set by every Jump and BounceJump.
    /// </summary>
    public float jumpVelocity = 27;
    /// <summary>
    /// Gliding holds the normal velocity at this value. It is negative because _EvaluateFalling
    /// treats a negative normal velocity as descending.
    /// </summary>
    public float glideVelocity = -6;
    /// <summary>
    /// How long, in seconds, a press made mid-fall is remembered. A landing within this window
    /// triggers a jump.
    /// </summary>
    public float earlyJumpPendingDuration = 0.05f;
    [Tooltip("The anti-gravity acceleration applied while the jump button is pressed or until the jump hold time ends.")]
    public float jumpBoostAcceleration = 130;
    [Tooltip("Maximum time to apply jump hold acceleration, even if the jump button remains pressed.")]
    public float jumpBoostMaxDuration = 0.3f;
    [Tooltip("The percent of the holdMaxDuration needed for the jump animation to be played, normally from 0 to 1.")]
    public float jumpBoostPercentForJumpAnimation = 0.9f;
    [Tooltip("After bouncing with an enemy, the time  that Wok Rabbit will wait for the player to press the jump button to activate the hold effect. If the button is pressed after this the hold effect won't be activated")]
    public float boostJumpPermissionDuration = 0.1f;
    /// <summary>
    /// Set by TryToJumpOrGlide and cleared by StopJumpOrGlide, so it is true while the input is
    /// held. The boost loop and the falling check read it.
    /// </summary>
    private bool tryingToJumpOrGlide;
    private bool Jumping;
    private bool boostingJump;
    private bool hasBoostJumpPermission;
    private bool earlyJumpPending;
    private bool falling;
    private bool gliding;
    /// <summary>
    /// Once set, a landing with zero speed does not switch to the waiting animation. ResetWokJumper
    /// clears it.
    /// </summary>
    private bool defeated;
    private Coroutine animateTimeScale;

    public override void Init(GameController gameControl)
    {
        // Initialize runs after the base Init, so the ground events and the effect emissions are
        // set up before the power-up subscriptions below can toggle them.
        base.Init(gameControl);
        Initialize();
        appModel = MonoSingleton<AppModel>.Get();
        appModel.storeModel.OnSelectSkin += StoreModel_OnSelectSkin;
        // All five crush and bounce events share one handler, so each of them makes the vehicle
        // bounce.
        gameController.itemsModel.OnCrushFitRabbit += ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushSpider += ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushHangingSpider += ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushPrairieDog += ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnBounceTurtle += ItemsModel_OnCrushEnemy;
        gameController.powerUpsModel.OnStateStart += PowerUpsModel_OnStateStart;
        gameController.powerUpsModel.OnStateStop += PowerUpsModel_OnStateStop;
        animationProps.Skin = appModel.storeModel.SelectedSkinModel.wokRabbitSkin;
        EvalAnimation();
    }

    /// <summary>
    /// Subscribes to the ground events once and switches off the jets and every effect emission, so
    /// all effects start hidden.
    /// </summary>
    private void Initialize()
    {
        if (!Isinitialized)
        {
            pathKinematics.OnGroundEnter += PathKinematics_OnGroundEnter;
            pathKinematics.OnGroundExit += PathKinematics_OnGroundExit;
            Isinitialized = true;
            EnableVerticalJets(false);
            freezeEmission = freezeParticles.emission;
            freezeEmission.enabled = false;
            invincibleEmission = invincibleParticles.emission;
            invincibleEmission.enabled = false;
            accelerationEmission = accelerationParticles.emission;
            accelerationEmission.enabled = false;
            decelerationEmission = decelerationParticles.emission;
            decelerationEmission.enabled = false;
        }
    }

    /// <summary>
    /// Resets the same emissions as Initialize, also clears gliding and the rocket, and then enters
    /// the waiting state.
    /// </summary>
    private void Start()
    {
        GlidingEnabled = false;
        EnableVerticalJets(false);
        EnableHorizontalRocket(false);
        freezeEmission = freezeParticles.emission;
        freezeEmission.enabled = false;
        invincibleEmission = invincibleParticles.emission;
        invincibleEmission.enabled = false;
        accelerationEmission = accelerationParticles.emission;
        accelerationEmission.enabled = false;
        decelerationEmission = decelerationParticles.emission;
        decelerationEmission.enabled = false;
        SetWaiting();
    }

    private void EvalAnimation()
    {
        if (pathKinematics.IsGrounded)
        {
            Slide();
        }
    }

    /// <summary>
    /// Levels the rotation left by CorrectRotation and clears the defeated flag. OnReady and
    /// OnPlaying call SetWaiting or Slide right after, and those turn path rotation back on.
    /// </summary>
    public void ResetWokJumper()
    {
        pathTransform.transform.rotation = Quaternion.Euler(0, 0, 0);
        defeated = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        pathKinematics.OnGroundEnter -= PathKinematics_OnGroundEnter;
        pathKinematics.OnGroundExit -= PathKinematics_OnGroundExit;
        appModel.storeModel.OnSelectSkin -= StoreModel_OnSelectSkin;
        gameController.itemsModel.OnCrushFitRabbit -= ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushSpider -= ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushHangingSpider -= ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnCrushPrairieDog -= ItemsModel_OnCrushEnemy;
        gameController.itemsModel.OnBounceTurtle -= ItemsModel_OnCrushEnemy;
        gameController.powerUpsModel.OnStateStart -= PowerUpsModel_OnStateStart;
        gameController.powerUpsModel.OnStateStop -= PowerUpsModel_OnStateStop;
    }

    private void PathKinematics_OnGroundEnter()
    {
        // Skipped while the object is inactive, because the calls below start coroutines, which
        // Unity does not allow on an inactive object.
        if (gameObject.activeInHierarchy)
        {
            StopGlide();
            StopFalling();
            // With positive speed the vehicle resumes running. With zero or negative speed it
            // shows waiting unless defeated, so the defeated animation is not replaced.
            if (pathKinematics.pathVelocity.tangentValue > 0)
            {
                Slide();
            }
            else if (!defeated)
            {
                SetWaiting();
            }
            // A press made up to earlyJumpPendingDuration before landing turns into a jump at the
            // moment of landing.
            if (earlyJumpPending)
            {
                Jump();
            }
        }
    }

    private void PathKinematics_OnGroundExit()
    {

    }

    private void EnableHorizontalRocket(bool value)
    {
        ParticleSystem.EmissionModule rocketEmission = rocket.emission;
        rocketEmission.enabled = value;
    }

    private void EnableVerticalJets(bool value)
    {
        // Any pending delayed toggle is stopped first, so it cannot later override this direct
        // setting.
        CancelScheduleEnableJets();
        ParticleSystem.EmissionModule leftEmission = verticalJetLeft.emission;
        leftEmission.enabled = value;
        ParticleSystem.EmissionModule rightEmission = verticalJetRight.emission;
        rightEmission.enabled = value;
    }

    private void ScheduleEnableVerticalJets(bool value, float delay)
    {
        if (scheduleEnableVerticalJets != null)
        {
            StopCoroutine(scheduleEnableVerticalJets);
        }
        scheduleEnableVerticalJets = StartCoroutine(_ScheduleEnableJets(value, delay));
    }

    private void CancelScheduleEnableJets()
    {
        if (scheduleEnableVerticalJets != null)
        {
            StopCoroutine(scheduleEnableVerticalJets);
        }
    }

    private IEnumerator _ScheduleEnableJets(bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        EnableVerticalJets(value);
        scheduleEnableVerticalJets = null;
        yield break;
    }

    /// <summary>
    /// Releases the held-input state and turns off the rocket. It loops the Run animation like
    /// Slide does, but leaves the velocity and time scale untouched.
    /// </summary>
    public void SetWaiting()
    {
        pathTransform.rotate = true;
        StopJumpOrGlide();
        EnableHorizontalRocket(false);
        skeletonAnimation.state.SetAnimation(0,"Run", true);
        animationProps.SetHairAndHat();
    }

    /// <summary>
    /// Passes the current speed on, so this overload only refreshes rotation, animation and effects
    /// without changing the motion.
    /// </summary>
    public void Slide()
    {
        pathTransform.rotate = true;
        Slide(pathKinematics.pathVelocity.tangentValue);
    }

    public void Slide(float velocity)
    {
        pathKinematics.pathVelocity.tangentValue = velocity;
        // Resets the time scale that _Brake may have lowered.
        skeletonAnimation.timeScale = 1;
        skeletonAnimation.state.SetAnimation(0,"Run", true);
        animationProps.SetHairAndHat();
        EnableHorizontalRocket(true);
    }

    public void SetOutOfFuel()
    {
        StopJumpOrGlide();
        StartCoroutine(_Brake());
    }

    /// <summary>
    /// Lowers both the speed and the animation time scale linearly over 1.8 s. For example, at 0.45
    /// s the fraction is 0.25, so the speed is 75% of its start and the time scale is 0.75. The
    /// time scale is left at its last value, just above zero, until Slide or a jump sets it back to
    /// 1.
    /// </summary>
    private IEnumerator _Brake()
    {
        float time = 0;
        float duration = 1.8f;
        float speed = pathKinematics.pathVelocity.tangentValue;
        while (time < duration)
        {
            pathKinematics.pathVelocity.tangentValue = Mathf.Lerp(speed, 0, time / duration);
            skeletonAnimation.timeScale = Mathf.Lerp(1, 0, time / duration);
            time = time + Time.deltaTime;
            yield return null;
        }
        pathKinematics.pathVelocity.tangentValue = 0;
        yield break;
    }

    public void TryToJumpOrGlide()
    {
        // The flag stays set until StopJumpOrGlide, so holding the button acts only once. If none
        // of the cases below applies, the press still sets the flag, and _EvaluateFalling later
        // reads it to start a glide.
        if (!tryingToJumpOrGlide)
        {
            tryingToJumpOrGlide = true;
            if (pathKinematics.IsGrounded)
            {
                Jump();
            }
            else if (falling)
            {
                // Gliding happens only if the power-up enabled it. The press is remembered either
                // way, so a landing soon after still jumps.
                StartGlide();
                StartEarlyJumpPending(earlyJumpPendingDuration);
            }
            else if (hasBoostJumpPermission)
            {
                // The vehicle is rising after a bounce inside the permission window, so a fresh
                // press still gets the held boost.
                StartBoostJump(jumpBoostMaxDuration);
            }
        }

    }

    public void StopJumpOrGlide()
    {
        if (tryingToJumpOrGlide)
        {
            // Clearing the flag also ends any running _ScheduleStopBoostJump loop on its next
            // frame, which restores gravity.
            tryingToJumpOrGlide = false;
            StopGlide();
        }
    }

    public event Action OnJump;
    private bool GetJumping()
    {
        return Jumping;
    }

    /// <summary>
    /// StopGlide must run before StartBoostJump. If it ran afterwards, it would reset the boosted
    /// acceleration back to gravity.
    /// </summary>
    private void Jump()
    {
        skeletonAnimation.timeScale = 1;
        pathKinematics.pathVelocity.normalValue = jumpVelocity;
        StopGlide();
        Jumping = true;
        StartBoostJump(jumpBoostMaxDuration);
        StartBoostJumpPermission(boostJumpPermissionDuration);
        StartCoroutine(_EvaluateFalling());
        if (OnJump != null) OnJump();
    }

    /// <summary>
    /// Unlike Jump, the boost starts here only if the button is already held. Otherwise a press
    /// within boostJumpPermissionDuration (0.1 s by default) gets it through TryToJumpOrGlide.
    /// Clearing falling keeps a press during the rise from being taken as a glide. No OnJump is
    /// raised.
    /// </summary>
    public void BounceJump()
    {
        skeletonAnimation.timeScale = 1;
        pathKinematics.pathVelocity.normalValue = jumpVelocity;
        StopFalling();
        StopGlide();
        Jumping = true;
        if (tryingToJumpOrGlide)
        {
            StartBoostJump(jumpBoostMaxDuration);
        }
        StartBoostJumpPermission(boostJumpPermissionDuration);
        StartCoroutine(_EvaluateFalling());
    }

    private void StopJump()
    {
        Jumping = false;
    }

    private bool GetBoostingJump()
    {
        return boostingJump;
    }

    /// <summary>
    /// A maxDuration of zero leaves the boost on until StopBoostJump is called directly.
    /// </summary>
    private void StartBoostJump(float maxDuration = 0)
    {
        boostingJump = true;
        pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity + jumpBoostAcceleration;
        if (maxDuration > 0)
        {
            StartCoroutine(_ScheduleStopBoostJump(maxDuration));
        }
    }

    private void StopBoostJump()
    {
        boostingJump = false;
        pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity;
    }

    /// <summary>
    /// The loop ends when the button is released or maxDuration has passed. With 0.3 s at 60 frames
    /// per second, a held button gets about 18 boosted frames. Each call runs its own loop, and
    /// whichever loop ends first sets the acceleration back to gravity.
    /// </summary>
    private IEnumerator _ScheduleStopBoostJump(float maxDuration)
    {
        float time = 0;
        while (tryingToJumpOrGlide && time < maxDuration)
        {
            time += Time.deltaTime;
            yield return null;
        }
        StopBoostJump();
        yield break;
    }

    private void StartBoostJumpPermission(float duration = 0)
    {
        hasBoostJumpPermission = true;
        if (duration > 0)
        {
            StartCoroutine(_ScheduleStopBoostJumpPermission(duration));
        }
    }

    private void StopBoostJumpPermission()
    {
        hasBoostJumpPermission = false;
    }

    /// <summary>
    /// This clears the permission after the delay, which closes the window for a late press to
    /// start a boost.
    /// </summary>
    private IEnumerator _ScheduleStopBoostJumpPermission(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopBoostJumpPermission();
        yield break;
    }

    private void StartEarlyJumpPending(float duration = 0)
    {
        earlyJumpPending = true;
        if (duration > 0)
        {
            StartCoroutine(_ScheduleStopEarlyJumpPending(duration));
        }
    }

    private void StopEarlyJumpPending()
    {
        earlyJumpPending = false;
    }

    /// <summary>
    /// This clears the early-jump flag after the delay, so a landing after that point no longer
    /// jumps on its own.
    /// </summary>
    private IEnumerator _ScheduleStopEarlyJumpPending(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopEarlyJumpPending();
        yield break;
    }

    /// <summary>
    /// Polls every frame until the normal velocity goes negative, which is the point past the peak.
    /// It then ends Jumping and marks falling, and starts a glide right away if the button is still
    /// held.
    /// </summary>
    private IEnumerator _EvaluateFalling()
    {
        while (pathKinematics.pathVelocity.normalValue >= 0)
        {
            yield return null;
        }
        StopJump();
        StartFalling();
        if (tryingToJumpOrGlide)
        {
            StartGlide();
        }
    }

    private void StartFalling()
    {
        falling = true;
    }

    private void StopFalling()
    {
        falling = false;
    }

    public event Action OnStartGlide;

    private void StartGlide()
    {
        if (glidingEnabled && !gliding)
        {
            // With zero acceleration, the fixed glideVelocity (−6 by default) gives a steady
            // descent until StopGlide puts gravity back.
            pathKinematics.pathAcceleration.normalValue = 0;
            pathKinematics.pathVelocity.normalValue = glideVelocity;
            EnableVerticalJets(true);
            gliding = true;
            if (OnStartGlide != null) OnStartGlide();

        }
    }

    public event Action OnStopGlide;

    private void StopGlide()
    {
        if (gliding)
        {
            pathKinematics.pathAcceleration.normalValue = physicsParameters.gravity;
            EnableVerticalJets(false);
            gliding = false;
            if (OnStopGlide != null) OnStopGlide();

        }
    }

    /// <summary>
    /// Same flow as a grounded or airborne defeat, but it also sets the defeated flag, turns off
    /// the rocket, and aligns the body before the defeated animation plays.
    /// </summary>
    public bool Defeat()
    {
        defeated = true;
        StopJumpOrGlide();
        EnableHorizontalRocket(false);
        if (pathKinematics.IsGrounded)
        {
            CorrectRotation();
            skeletonAnimation.state.SetAnimation(0, "Defeated", false);
            pathKinematics.pathVelocity.tangentValue = 0;
            StartCoroutine(_HitGround());
            return false;
        }
        StartCoroutine(_EvaluateDefeated());
        return true;
    }

    /// <summary>
    /// Turns off path rotation and aims the body along the terrain ahead. It takes a coin from the
    /// "Coin" pool, places it at this position offset by PathVector(16, 0), and rotates toward it
    /// by the Atan2 angle in degrees. For example, a direction of (1, 1) gives 45°. Dump is then
    /// called on the coin.
    /// </summary>
    private void CorrectRotation()
    {
        pathTransform.rotate = false;
        PathVector position = terrainSequenceTraveler.GetPositionInSequence();
        SpawnedItemReference coin = MonoSingleton<ItemsSource>.Get().GetPoolsGroup("Coin").GetObject();
        TerrainSequenceTraveler objectTraveler = coin.Traveler;
        objectTraveler.SetPositionInSequence(position + new PathVector(16f,0));
        Vector2 diff = (objectTraveler.transform.position - transform.position).normalized;
        float rotZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        pathTransform.transform.rotation = Quaternion.Euler(0, 0, rotZ);
        coin.Dump();
    }

    public event Action OnHitGround;
    private IEnumerator _HitGround()
    {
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

    private void AnimateTimeScale(Spine.TrackEntry trackEntry, float timeScale, float duration)
    {
        // Only one time-scale animation runs at a time. A new call stops the previous one, which
        // keeps whatever partial value it had reached.
        if (animateTimeScale != null)
        {
            StopCoroutine(animateTimeScale);
        }
        animateTimeScale = StartCoroutine(_AnimateTimeScale(trackEntry, timeScale, duration));
    }

    private IEnumerator _AnimateTimeScale(Spine.TrackEntry trackEntry, float timeScale, float duration)
    {
        float time = 0;
        float startTimeScale = trackEntry.TimeScale;
        while (time < duration)
        {
            // Time is advanced before the lerp, so the first frame already moves toward the
            // target. The line after the loop pins the exact target value.
            time += Time.deltaTime;
            trackEntry.TimeScale = Mathf.Lerp(startTimeScale, timeScale, time / duration);
            yield return null;
        }
        trackEntry.TimeScale = timeScale;
        animateTimeScale = null;
        yield break;
    }

    private void ItemsModel_OnCrushEnemy(GameObject enemy)
    {
        BounceJump();
    }

    protected override void OnReady()
    {
        ResetWokJumper();
        SetWaiting();
    }

    protected override void OnPlaying()
    {
        ResetWokJumper();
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
        TryToJumpOrGlide();
    }

    protected override void OnRelease()
    {
        StopJumpOrGlide();
    }

    protected override void OnEnableVehicle()
    {
        gameObject.SetActive(true);
        // If the input is already held when the vehicle appears, it is treated as a fresh press,
        // so holding through the switch still jumps or glides.
        if (gameController.playerInput.IsPressed)
        {
            TryToJumpOrGlide();
        }
    }

    protected override void OnDisableVehicle()
    {
        gameObject.SetActive(false);
        StopJumpOrGlide();
        // Deactivation stops the boost, permission, early-jump and falling coroutines, so what
        // they would end is ended here.
        StopBoostJump();
        StopBoostJumpPermission();
        StopEarlyJumpPending();
        StopJump();
    
    }

    /// <summary>
    /// Each handled id sets one effect flag, and any other id is ignored. The freezer also tells
    /// the items model to freeze the enemies.
    /// </summary>
    private void PowerUpsModel_OnStateStart(PowerUpID id, object[] args)
    {
        if (id == PowerUpID.GlidingWok)
        {
            GlidingEnabled = true;
        }
        else if (id == PowerUpID.EnemiesFreezer)
        {
            FreezingEnabled = true;
            gameController.itemsModel.FreezeEnemies();
        }
        else if (id == PowerUpID.Invincibility)
        {
            InvincibilityEnabled = true;
        }
        else if (id == PowerUpID.TimeAcceleration)
        {
            AccelerationEnabled = true;
        }
        else if (id == PowerUpID.TimeDeceleration)
        {
            DecelerationEnabled = true;
        }
    }

    private void PowerUpsModel_OnStateStop(PowerUpID id)
    {
        if (id == PowerUpID.GlidingWok)
        {
            GlidingEnabled = false;
            // Turning gliding off also ends a glide in progress, so gravity applies again right
            // away.
            StopGlide();
        }
        else if (id == PowerUpID.EnemiesFreezer)
        {
            FreezingEnabled = false;
            gameController.itemsModel.UnfreezeEnemies();
        }
        else if (id == PowerUpID.Invincibility)
        {
            InvincibilityEnabled = false;
        }
        else if (id == PowerUpID.TimeAcceleration)
        {
            AccelerationEnabled = false;
        }
        else if (id == PowerUpID.TimeDeceleration)
        {
            DecelerationEnabled = false;
        }
    }

    private void StoreModel_OnSelectSkin(StoreSkinModel storeSkinModel)
    {
        // A skin picked in the store while the game runs is applied at once, not only at Init.
        animationProps.Skin = storeSkinModel.wokRabbitSkin;
    }
}
