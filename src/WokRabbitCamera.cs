using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Follows the target along its path, offsetting toward the screen edge by the target's rotation
/// and pulling back in z as speed rises.
/// </summary>
[AdvancedInspector]
public class WokRabbitCamera : MonoBehaviour
{
    [SerializeField, HideInInspector]
    public float cameraZoom;

    [SerializeField, HideInInspector]
    public float verticalOffset;

    [SerializeField, HideInInspector]
    public float distanceFromEdge;

    /// <summary>
    /// Camera z position when zoom at 0
    /// </summary>
    public float MinZ = -20;

    /// <summary>
    /// Camera z position when zoom at 1
    /// </summary>
    public float MaxZ = -100f;

    public float MinZoom = 0.06f;
    public float MaxZoom = 0.5f;

    public GameController gameModel;


    /// <summary>
    /// Width of the ellipse around the target
    /// Recomputed on each update from DistanceFromEdge
    /// </summary>
    public float ellipseWidth = 35;

    /// <summary>
    /// Height of the ellipse around the target
    /// Recomputed on each update from DistanceFromEdge
    /// </summary>
    public float ellipseHeight = 18;

    public Camera cam;

    /// <summary>
    /// Target to follow
    /// </summary>
    [ExpandableAttribute(false)]
    public PathKinematics target;

    #region Methods

    [Inspect(1), Angle(-1f)]
    public float TargetRotation
    {
        get
        {
            if (target != null) return target.transform.rotation.eulerAngles.z;
            else return 0;
        }

        set
        {
            if (target == null) return;
            var euler = target.transform.rotation.eulerAngles;
            euler.z = value;
            target.transform.rotation = Quaternion.Euler(euler);

            UpdateTransform();
        }
    }

    [Inspect(1)]
    public float CameraZoom
    {
        get
        {
            return cameraZoom;
        }

        set
        {
            cameraZoom = value;
        }
    }

    [Inspect(1)]
    public float VerticalOffset
    {
        get
        {
            return verticalOffset;
        }

        set
        {
            verticalOffset = value;
        }
    }

    [Inspect(1)]
    public float DistanceFromEdge
    {
        get
        {
            return distanceFromEdge;
        }

        set
        {
            distanceFromEdge = value;
        }
    }

    void Awake()
    {
        gameModel.wokRabbit.OnSpeedChange += WokRabbitModel_OnSpeedChange;
    }

    void OnDestroy()
    {
        gameModel.wokRabbit.OnSpeedChange -= WokRabbitModel_OnSpeedChange;
    }
  
    void LateUpdate()
    {
        UpdateTransform();
    }

    /// <summary>
    /// Temporarily zeroes smoothing so the camera jumps straight to its goal, then restores the
    /// user value.
    /// </summary>
    [Inspect(2)]
    public void UpdateTransformNoSmoothing()
    {
        var smoothing_backup = smoothing;
        smoothing = 0f;
        UpdateTransform();
        smoothing = smoothing_backup;
    }

    /// <summary>
    /// Scale applied to the target's normal offset on the path
    /// </summary>
    [Inspect(1)]
    public float normalScale = 0.5f;

    /// <summary>
    /// Time in seconds to take to settle
    /// </summary>
    [Inspect(1)]
    public float smoothing = 1f;

    void UpdateTransform()
    {
        if (target == null) return;

        var euler = target.transform.rotation.eulerAngles.z;

        //Better way to calculate the edges based on the field of view
        var h = -1f * transform.position.z * Mathf.Tan((cam.fieldOfView / 2f) * Mathf.Deg2Rad);
        float w = h * cam.aspect;

        // VerticalOffset is a fraction of the full visible height, since h is half of it.
        var verticalLift = h * VerticalOffset / 2f;

        // DistanceFromEdge 0 puts the ellipse on the screen edge; 1 collapses it onto the target.
        ellipseWidth = w * (1 - DistanceFromEdge);
        ellipseHeight = h * (1 - DistanceFromEdge);

        var cos = Mathf.Cos(euler * Mathf.Deg2Rad);
        var sin = Mathf.Sin(euler * Mathf.Deg2Rad);

        // The offset shrinks the upper half of the ellipse and enlarges the lower half, keeping
        // the lifted ellipse inside the screen.
        if (sin < 0) sin *= ellipseHeight + verticalLift;
        else sin *= (ellipseHeight - verticalLift);

        // Facing backward (cos < 0) reduces the vertical lift, down to zero when facing straight
        // back.
        if (cos < 0) verticalLift += cos * verticalLift;

        cos *= ellipseWidth;

        var pathPosition = target.PathTransform.PathPosition;
        // Height on the path is the ground level (when used) plus the target's scaled normal
        // offset.
        pathPosition.normalValue = (target.useGround ? target.ground : 0) + pathPosition.normalValue * normalScale;
        var pos = target.PathTransform.Path.GetPosition(pathPosition) + new Vector3(cos, sin + verticalLift, 0);

        // Zoom 0 gives MinZ, 1 gives MaxZ; values outside 0..1 are clamped by Mathf.Lerp.
        pos.z = Mathf.Lerp(MinZ, MaxZ, cameraZoom);

        // Frame-rate dependent exponential approach; larger smoothing settles more slowly, and a
        // factor above 1 is clamped so it lands exactly.
        if (smoothing > 0) transform.position = Vector3.Lerp(transform.position, pos, ((5f / smoothing) * Time.deltaTime));
        else transform.position = pos;
    }

    void WokRabbitModel_OnSpeedChange(float speed)
    {
        // 0 at startSpeed, 1 at maxSpeed; equal start and max speeds divide by zero.
        var power = (speed - gameModel.wokRabbit.startSpeed)/(gameModel.wokRabbit.maxSpeed - gameModel.wokRabbit.startSpeed);
        CameraZoom = Mathf.Lerp(MinZoom, MaxZoom, power);
    }
    #endregion Methods
}
