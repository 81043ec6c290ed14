/*
 * Camera that each LateUpdate follows a PathTransform target along its path, shifted by an offset
 * in the path's tangent and normal frame, and moves back in z according to the path's slope there.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PathCamera : MonoBehaviour
{
    public PathTransform target;
    public PathVector offset;

    private float startZ;

    public float normalScale = 0.5f;
    public float distancingScale = 0.2f;
    public float smoothing = 1;


    void Awake()
    {
        startZ = this.transform.position.z;
    }

    // === ENABLED CALLBACKS =========

    void LateUpdate()
    {
        // normalScale scales how far the camera follows the target's height off the path; 0.5
        // follows half of it.
        PathVector pathPosition = new PathVector(target.PathPosition.tangentValue, target.PathPosition.normalValue * normalScale);

        Vector2 tangent, normal;
        Vector3 position = target.Path.GetPosition(pathPosition, out tangent, out normal);


        var offsetPosition = (offset.tangentValue * tangent + offset.normalValue * normal);

        position += (Vector3)offsetPosition;

        // get the target angle for the destance proportion
        var rad = Mathf.Atan2(tangent.y, tangent.x);
        // The absolute angle lies in 0 to 180; PingPong at 90 turns 0 or 180 into 0, 45 or 135
        // into 45 and 90 into 90, so with distancingScale 0.2 a vertical stretch moves z by -18.
        var angle = rad * Mathf.Rad2Deg;
        angle = Mathf.Abs(angle);

        // now ping pong for the target destance
        var z = Mathf.PingPong(angle, 90) * -distancingScale;

        position.z = startZ + z;

        // set the new position
        if (smoothing > 0)
        {
            // Covers 5 / smoothing * deltaTime of the remaining distance each frame.
            this.transform.position = Vector3.Lerp(
                this.transform.position,
                position,
                5 / smoothing * Time.deltaTime);
        }
        else
        {
            this.transform.position = position;
        }


    }

}
