/*
 * Straight-line path through the vertices: the constructor builds one LinearAB from each vertex to
 * the next, wrapping from the last vertex to the first, and Measure records the running length at
 * each vertex.
 */
using UnityEngine;

public class PolygonalPath : AbstractPath
{

    // === Path data ======================
    private Vector2[] offsetVerts;
    private LinearAB[] offsetABs;
    private float[] distances;


    public PolygonalPath(Vector2[] verts, bool isClosed) : base(verts, isClosed)
    {
        // create the vert offsets
        this.offsetVerts = new Vector2[vertsTotal];

        // create the line segments
        this.offsetABs = new LinearAB[vertsTotal];
        for (var i = 0; i < vertsTotal; i++)
        {
            Vector2 a = verts[i];
            Vector2 b = verts[(i + 1) % vertsTotal];
            this.offsetABs[i] = new LinearAB(a, b);

        }
    }


    // ===============================

    public override void Measure()
    {
        // A closed path gets one extra entry for the closing edge. Example: closed verts (0,0),
        // (3,0), (3,4) give distances 0, 3, 7 and 12 when totalDistance starts at zero; entry 0
        // keeps its default zero.
        int length = isClosed ? vertsTotal + 1 : vertsTotal;
        distances = new float[length];

        Vector2 currentVert = verts[0];

        for (int i = 1; i < vertsTotal; i++)
        {
            this.totalDistance += (verts[i] - currentVert).magnitude;
            distances[i] = this.totalDistance;

            currentVert = verts[i];
        }

        if (this.isClosed)
        {
            this.totalDistance += (verts[0] - verts[vertsTotal - 1]).magnitude;
            distances[vertsTotal] = this.totalDistance;
        }

        Cons.Log("POLYGONAL PATH DISTANCE: " + this.totalDistance);
    }



    /// <summary>
    /// Returns zero vectors and a default PathVector for any position.
    /// </summary>
    public override PathVector GetPathPosition(Vector2 position, out Vector2 tangent, out Vector2 normal)
    {
        tangent = Vector2.zero;
        normal = Vector2.zero;

        return new PathVector();
    }





    // === PRIVATE METHODS =========

    private Vector2 LinearInterpolation(int aIndex, float t)
    {
        // The index wraps to 0 past the last vertex only on a closed path; t = 0 gives the first
        // point and t = 1 the second.
        int bIndex = aIndex + 1;
        bIndex = IsClosed ? bIndex % this.vertsTotal : bIndex;

        Vector2 a = this.offsetVerts[aIndex];
        Vector2 b = this.offsetVerts[bIndex];

        Vector2 AB = b - a;

        return a + AB * t;
    }

}
