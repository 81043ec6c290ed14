using UnityEngine;

/// <summary>
/// Path through a terrain's vertices in the terrain's local space. A path coordinate (PathVector)
/// is the distance along the path and the offset along its normal, which points to the left of
/// the direction of travel. Measure must run before any lookup.
/// </summary>
public abstract class AbstractPath
{

    // === Path data ======================
    protected Vector2[] verts;
    protected int vertsTotal;
    protected bool isClosed;
    protected float totalDistance;

    public bool debug;
    public Ferr2DT_PathTerrain terrain;


    protected AbstractPath(Vector2[] verts, bool isClosed)
    {
        this.verts = verts;
        this.vertsTotal = verts.Length;
        this.isClosed = isClosed;
    }


    public float TotalDistance
    {
        get { return this.totalDistance; }
    }


    public bool IsClosed
    {
        get { return this.isClosed; }
    }


    // ===============================

    public abstract void Measure();



    /// <summary>
    /// Position on the straight segments between the vertices: the point at pathPosition's
    /// distance along the polyline, moved by its normal value along the left-hand normal. A
    /// closed path wraps the distance around; an open path continues straight past its ends
    /// along the first and last segments.
    /// </summary>
    public virtual Vector2 GetPosition(PathVector pathPosition, out Vector2 tangent, out Vector2 normal)
    {
        int segmentsTotal = isClosed ? vertsTotal : vertsTotal - 1;

        float distance = pathPosition.tangentValue;
        if (isClosed)
        {
            float length = 0f;
            for (int i = 0; i < segmentsTotal; i++)
            {
                length += (verts[(i + 1) % vertsTotal] - verts[i]).magnitude;
            }
            distance = distance % length;
            if (distance < 0)
            {
                distance += length;
            }
        }

        // The last segment also takes every distance beyond the end.
        int segIndex = 0;
        float segStartDistance = 0f;
        while (segIndex < segmentsTotal - 1)
        {
            float segLength = (verts[segIndex + 1] - verts[segIndex]).magnitude;
            if (distance < segStartDistance + segLength)
            {
                break;
            }
            segStartDistance += segLength;
            segIndex++;
        }

        Vector2 a = verts[segIndex];
        Vector2 b = verts[(segIndex + 1) % vertsTotal];

        tangent = (b - a).normalized;
        normal = tangent.PerpendicularCounterClockwise();

        return a + tangent * (distance - segStartDistance) + normal * pathPosition.normalValue;
    }



    public abstract PathVector GetPathPosition(Vector2 position, out Vector2 tangent, out Vector2 normal);



    public virtual void OnDrawGizmos()
    {
    }

}
