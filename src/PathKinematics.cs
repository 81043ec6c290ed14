/*
 * Moves an object along a path in path coordinates: velocity and acceleration have tangent and
 * normal parts, and each Update moves the transform along the current kinematic frame, re-reads
 * the path position, then clamps to the ground and optional ceiling offsets. The frame used for
 * movement comes from the previous frame's path query, optionally smoothed. Ground contact uses a
 * tolerance band and fires OnGroundEnter or OnGroundExit on each change.
 */
using UnityEngine;

[RequireComponent(typeof(PathTransform))]
public class PathKinematics : MonoBehaviour
{
    public delegate void PathKinematicsEvent();

    /// <summary>
    /// Path normal offsets of the floor and ceiling between which the object is held.
    /// </summary>
    public float ground;
    public bool useCeiling;
    public PathVector pathVelocity;
    public PathVector pathAcceleration;
    public bool useGround = true;
    public float groundedTolerance = 1;
    public float ceiling = 20;
    public float normalSmoothing = 0.5f;
    public float rotationSmoothing = 0.2f;
    /// <summary>
    /// Multiplies Time.deltaTime for all movement, rotation and smoothing in this component.
    /// </summary>
    public float timeScale = 1;

    private Vector2 velocity;
    /// <summary>
    /// Movement frame; both start at zero, so nothing moves until CalculateKinematics first fills
    /// them.
    /// </summary>
    private Vector2 kinematicTangent;
    private Vector2 kinematicNormal;
    private Vector2 worldTangentVelocity;
    private Vector2 worldNormalVelocity;
    private Quaternion rotation;
    private PathTransform pathTransform;
    private bool isGrounded;
    private float deltaTime;

    public event PathKinematicsEvent OnGroundEnter;
    public event PathKinematicsEvent OnGroundExit;



    /// <summary>
    /// Fetched on first use, so it also works before Awake has run.
    /// </summary>
    public PathTransform PathTransform
    {
        get
        {
            if (pathTransform == null)
            {
                pathTransform = GetComponent<PathTransform>();
            }
            return pathTransform;
        }
    }




    // === PROPERTIES =========



    public bool IsGrounded
    {
        get { return this.isGrounded; }
    }





    // === ENABLED CALLBACKS =========

    void Awake()
    {
        this.pathTransform = GetComponent<PathTransform>();
    }


    /// <summary>
    /// Movement uses the frame from the previous Update, and CalculateKinematics then refreshes it
    /// from the new position.
    /// </summary>
    void Update()
    {
        this.deltaTime = Time.deltaTime * this.timeScale;
        this.ApplyMovement();
        this.CalculateKinematics();

        if (this.useGround)
        {
            this.EvaluateGroundCollision(); // must come first
            this.CheckIfIsGrounded();       // must come second
        }

        if (this.useCeiling)
        {
            this.EvaluateCeilingCollision();
        }
    }






    // === INTERNAL METHODS =========
    private void ApplyMovement()
    {
        // === Applying movement
        this.worldTangentVelocity = this.pathVelocity.tangentValue * this.kinematicTangent;
        this.worldNormalVelocity = this.pathVelocity.normalValue * this.kinematicNormal;
        // Path-space velocity turned into world space along the kinematic frame.
        this.velocity = this.worldTangentVelocity + this.worldNormalVelocity;
        this.transform.position += (Vector3)this.velocity * this.deltaTime;

        // === Applying rotation
        if (this.pathTransform.rotate)
        {
            // With smoothing, rotation covers 5 / rotationSmoothing * deltaTime of the way each
            // frame; 0 snaps.
            this.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(this.kinematicTangent.y, this.kinematicTangent.x) * 180 / Mathf.PI);
            if (this.rotationSmoothing == 0)
            {
                this.transform.localRotation = this.rotation;
            }
            else
            {
                this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, this.rotation, (5 / this.rotationSmoothing) * this.deltaTime);
            }
        }
    }


    private void CalculateKinematics()
    {
        // Reads the path position from where ApplyMovement left the transform, which also
        // refreshes Tangent and Normal.
        this.pathTransform.CalcPathPosition();

        if (this.normalSmoothing == 0)
        {
            this.kinematicTangent = this.pathTransform.Tangent;
            this.kinematicNormal = this.pathTransform.Normal;
        }
        else
        {
            // The normal is blended toward the path normal and the tangent taken clockwise from
            // it, undoing the counter-clockwise normal so the two stay perpendicular.
            this.kinematicNormal = Vector2.Lerp(this.kinematicNormal, this.pathTransform.Normal, (5 / this.normalSmoothing) * this.deltaTime);
            this.kinematicTangent = this.kinematicNormal.PerpendicularClockwise();
        }

        // Applied after movement, so the change first affects the next frame's step.
        this.pathVelocity += this.pathAcceleration * this.deltaTime;
    }


    private void EvaluateGroundCollision()
    {
        // Example: ground 0 and normalValue -0.3 put the object back at 0 and cancel any downward
        // normal speed, while upward speed is kept.
        if (this.pathTransform.PathPosition.normalValue <= this.ground)
        {
            var storedEnableRotate = this.pathTransform.rotate;
            // With rotation smoothing on, the PathPosition setter below must not snap the
            // rotation, so rotate is off around it and ApplyMovement's slerp does the turning.
            if (this.rotationSmoothing != 0)
            {
                this.pathTransform.rotate = false;
            }

            if (this.pathVelocity.normalValue < 0)
            {
                this.pathVelocity.normalValue = 0;
            }

            // evaluate kinematics without rotate
            this.pathTransform.PathPosition = new PathVector(this.pathTransform.PathPosition.tangentValue, this.ground);
            // Takes the path's unsmoothed frame at the clamped point.
            this.kinematicTangent = this.pathTransform.Tangent;
            this.kinematicNormal = this.pathTransform.Normal;

            this.pathTransform.rotate = storedEnableRotate;
        }
    }


    private void EvaluateCeilingCollision()
    {
        // Mirror of the ground clamp: at or above ceiling the object is held at ceiling and upward
        // normal speed is cancelled.
        if (this.pathTransform.PathPosition.normalValue >= this.ceiling)
        {
            var storedEnableRotate = this.pathTransform.rotate;
            if (this.rotationSmoothing != 0)
            {
                this.pathTransform.rotate = false;
            }

            if (this.pathVelocity.normalValue > 0)
            {
                this.pathVelocity.normalValue = 0;
            }

            // evaluate kinematics without rotate
            this.pathTransform.PathPosition = new PathVector(this.pathTransform.PathPosition.tangentValue, this.ceiling);
            this.kinematicTangent = this.pathTransform.Tangent;
            this.kinematicNormal = this.pathTransform.Normal;

            this.pathTransform.rotate = storedEnableRotate;
        }
    }


    private void CheckIfIsGrounded()
    {
        // Grounded while within groundedTolerance above ground; with ground 0 and tolerance 1,
        // normalValue 0.8 counts and 1.2 does not. Events fire only when the state changes.
        if (this.pathTransform.PathPosition.normalValue <= this.ground + this.groundedTolerance)
        {
            if (!this.isGrounded)
            {
                this.isGrounded = true;
                if (this.OnGroundEnter != null)
                {
                    this.OnGroundEnter();
                }
            }
        }
        else if (this.isGrounded)
        {
            this.isGrounded = false;
            if (this.OnGroundExit != null)
            {
                this.OnGroundExit();
            }
        }
    }

}
