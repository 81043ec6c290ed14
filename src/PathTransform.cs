/*
 * Keeps an object's path coordinates on a TerrainPath in step with its world transform: setting
 * PathPosition moves and optionally rotates the transform, while CalcPathPosition reads the
 * coordinates back from the current position. Both directions refresh Tangent and Normal through
 * the path's out parameters.
 */
using UnityEngine;
using System;

public class PathTransform : MonoBehaviour
{
    public bool debug;
    private Vector2 tangent;
    private Vector2 normal;
    [SerializeField]
    private TerrainPath path;
    [SerializeField]
    private PathVector pathPosition;
    public bool rotate = true;



    public Vector2 Tangent
    {
        get { return this.tangent; }
    }

    public Vector2 Normal
    {
        get { return this.normal; }
    }


    public event Action<TerrainPath> OnPathChange;



    // === PROPERTIES =========



    public TerrainPath Path
    {
        get { return path; }
        // Recomputes the coordinates against the new path from the current transform, then
        // notifies SendMessage receivers and event subscribers; assigning the same path does
        // nothing.
        set
        {
            if (value != path)
            {
                this.path = value;
                this.CalcPathPosition();
                SendMessage("OnPathChange", path, SendMessageOptions.DontRequireReceiver);
                if (this.OnPathChange != null)
                {
                    this.OnPathChange(path);
                }
            }
        }
    }



    public PathVector PathPosition
    {
        get { return pathPosition; }
        set
        {
            // Without a path the value is stored but the transform does not move.
            if (path != null)
            {

                this.transform.position = path.GetPosition(value, out tangent, out normal);
                if (this.rotate)
                {
                    var rotation = Quaternion.Euler(0, 0, Mathf.Atan2(tangent.y, tangent.x) * 180 / Mathf.PI);
                    this.transform.rotation = rotation;
                }
            }
            this.pathPosition = value;
        }
    }




    // === PUBLIC METHODS =========



    public void CalcPathPosition()
    {
        if (this.path != null)
        {
            // The path's debug flag is set only for this query and cleared afterwards, even if it
            // was set before.
            if(this.debug)
            {
                path.debug = true;
            }
            pathPosition = path.GetPathPosition(this.transform.position, out tangent, out normal);
            path.debug = false;
        }
    }


    /// <summary>
    /// Reapplies the stored coordinates, moving the transform back onto them.
    /// </summary>
    public void UpdatePathPosition()
    {
        if (this.path != null)
        {
            this.PathPosition = pathPosition;
        }
    }

}
