/*
 * Represents a path as a chain of cubic Hermite curves through the vertices and converts between
 * path coordinates and 2D positions. A path coordinate is a distance along the curve plus a signed
 * offset along the left-hand normal. Each curve's end tangents are half the vector between its
 * neighbouring vertices. Measure must run before any conversion: it samples every curve into short
 * chord steps that carry their t range and running distance, and on open paths builds straight
 * lead-in and lead-out lines at both ends. GetPosition goes from distance to segment, step and t
 * with two binary searches, and GetPathPosition goes back through a nearest-step search refined by
 * repeated subdivision.
 */
using UnityEngine;
using System;

public class HermitePath : AbstractPath
{

    // === Path data ======================
    private HermiteSegmentData[] hermiteSegmentsData;
    private int segmentsTotal;

    // === Kinematics data ======================
    private HermiteStepAB startTangentAB;
    /// <summary>
    /// Normal line starting at the first vertex along the left-hand perpendicular of the start
    /// direction; GetPathPosition moves it to pass through the queried point when it projects onto
    /// the lead-in line.
    /// </summary>
    private LinearAB startNormalAB;
    private Vector2 startTangent;
    private Vector2 startNormal;
    /// <summary>
    /// Lead-out line from the last vertex along the end direction, one stepEstimatedDistance long;
    /// startTangentAB is the matching lead-in, which ends at the first vertex.
    /// </summary>
    private HermiteStepAB endTangentAB;
    private LinearAB endNormalAB;
    private Vector2 endTangent;
    private Vector2 endNormal;


    /// <summary>
    /// Target length of a sampling step along each segment's chord, and also the length of the end
    /// lines.
    /// </summary>
    private float stepEstimatedDistance = 1f;



    /// <summary>
    /// Only allocates the four end lines; they get points only when Measure runs on an open path.
    /// </summary>
    public HermitePath(Vector2[] verts, bool isClosed) : base(verts, isClosed)
    {
        startTangentAB = new HermiteStepAB();
        startNormalAB = new LinearAB();
        endTangentAB = new HermiteStepAB();
        endNormalAB = new LinearAB();
    }


    // =================================

    public static Vector2 HermitePoint(float t, Vector2 p0, Vector2 m0, Vector2 p1, Vector2 m1)
    {
        // Evaluates the curve per axis; t = 0 gives p0 and t = 1 gives p1, with m0 and m1 the
        // tangents at those ends.
        return new Vector2(
            Hermite(t, p0.x, m0.x, p1.x, m1.x),
            Hermite(t, p0.y, m0.y, p1.y, m1.y)
        );
    }


    /// <summary>
    /// Derivative of HermitePoint with respect to t, not normalized; its length depends on the
    /// tangent sizes, so callers normalize it before using it as a direction.
    /// </summary>
    public static Vector2 HermitePointTangent(float t, Vector2 p0, Vector2 m0, Vector2 p1, Vector2 m1)
    {
        return new Vector2(
            HermiteTangent(t, p0.x, m0.x, p1.x, m1.x),
            HermiteTangent(t, p0.y, m0.y, p1.y, m1.y)
        );
    }


    /// <summary>
    /// The four bracketed cubic polynomials weight p0, m0, p1 and m1; at t = 0.5 the weights are
    /// 0.5, 0.125, 0.5 and -0.125.
    /// </summary>
    public static float Hermite(float t, float p0, float m0, float p1, float m1)
    {
        float tsq = t * t;
        float tcb = t * t * t;

        return (2 * tcb - 3 * tsq + 1) * p0 + (tcb - 2 * tsq + t) * m0 + (-2 * tcb + 3 * tsq) * p1 + (tcb - tsq) * m1;
    }


    /// <summary>
    /// Each bracket is the t-derivative of the matching polynomial in Hermite; at t = 0 the result
    /// is m0 and at t = 1 it is m1.
    /// </summary>
    public static float HermiteTangent(float t, float p0, float m0, float p1, float m1)
    {
        float tsq = t * t;

        return (6 * tsq - 6 * t) * p0 + (3 * tsq - 4 * t + 1) * m0 + (-6 * tsq + 6 * t) * p1 + (3 * tsq - 2 * t) * m1;
    }



    /// <summary>
    /// Rebuilds all sampling data and totalDistance from verts; run it before GetPosition or
    /// GetPathPosition and again after the vertices change. A closed path has one segment per
    /// vertex, the last joining back to the first; an open path has one fewer.
    /// </summary>
    public override void Measure()
    {
        this.segmentsTotal = isClosed ? vertsTotal : vertsTotal - 1;
        this.hermiteSegmentsData = new HermiteSegmentData[segmentsTotal];

        totalDistance = 0f;

        for (int i = 0; i < segmentsTotal; i++)
        {
            float currentSegmentDistance = 0f;
            // Seed step that only supplies the first real step's start: point verts[i], t = 0 and
            // distance 0, so each segment's step distances start from zero.
            HermiteStepAB currentStepAB = new HermiteStepAB(Vector2.zero, verts[i]);
            currentStepAB.SetTs(0, 0);
            currentStepAB.distanceAtB = 0;


            // get interpolation points
            Vector2 p0 = new Vector2();
            Vector2 m0 = new Vector2();
            Vector2 p1 = new Vector2();
            Vector2 m1 = new Vector2();
            // Example: open verts (0,0), (2,0), (4,2) give segment 0 p0 (0,0), p1 (2,0), m0 (1,0)
            // because the missing previous vertex clamps to p0, and m1 (2,1).
            GetHermiteInterpolationPoints(i, ref p0, ref m0, ref p1, ref m1);


            // define the kinematic segment for starting and ending
            if (!isClosed && i == 0)
            {
                // The first segment's derivative at t = 0 becomes the unit start direction; the
                // lead-in line ends at verts[0], so it extends the path backwards.
                startTangent = HermitePointTangent(0, p0, m0, p1, m1);
                startTangent.Normalize();
                startTangentAB.SetPoints(verts[0] - stepEstimatedDistance * startTangent, verts[0]);

                // Counter-clockwise perpendicular, the same side GetPosition offsets toward for a
                // positive normal value.
                startNormal = startTangent.PerpendicularCounterClockwise();
                startNormal.Normalize();
                startNormalAB.SetPoints(verts[0], stepEstimatedDistance * startNormal + verts[0]);
            }




            // calculate steps
            hermiteSegmentsData[i].startDistance = totalDistance;

            int nextIndex = (i + 1).RepeatInt(vertsTotal);
            float segmentLength = (verts[nextIndex] - verts[i]).magnitude;

            // The step count comes from the straight chord length, not the curve length, and
            // truncates; a chord shorter than stepEstimatedDistance still gets one step.
            int stepsTotal = Mathf.Max(1, (int)(segmentLength / stepEstimatedDistance));
            hermiteSegmentsData[i].steps = new HermiteStepAB[stepsTotal];

            for (int j = 0; j < stepsTotal; j++)
            {
                // Samples are evenly spaced in t, not in arc length; with 3 steps they cover t 0
                // to 1/3, 1/3 to 2/3 and 2/3 to 1, so strongly curved parts give uneven step
                // lengths.
                float normValue = (j + 1f) / stepsTotal;

                // calculate the next point
                Vector2 nextPoint = HermitePoint(normValue, p0, m0, p1, m1);

                // Each step is the chord from the previous sample to this one, with its t range
                // and segment-local start and end distances; GetPosition and GetPathPosition map
                // linearly between distance and t inside one step.
                hermiteSegmentsData[i].steps[j] = new HermiteStepAB(currentStepAB.B, nextPoint);
                hermiteSegmentsData[i].steps[j].SetTs(currentStepAB.T_B, normValue);
                hermiteSegmentsData[i].steps[j].segmentIndex = i;
                hermiteSegmentsData[i].steps[j].distanceAtA = currentStepAB.distanceAtB;
                currentSegmentDistance += hermiteSegmentsData[i].steps[j].Distance;
                hermiteSegmentsData[i].steps[j].distanceAtB = currentSegmentDistance;
                currentStepAB = hermiteSegmentsData[i].steps[j];
            }

            // Segment lengths are sums of chord lengths, so they never exceed the true curve
            // length.
            hermiteSegmentsData[i].endDistance = hermiteSegmentsData[i].startDistance + currentSegmentDistance;
            totalDistance += currentSegmentDistance;

            // define the kinematic segment for starting and ending
            int lastSegmentIndex = segmentsTotal - 1;
            // Runs only on the final segment of an open path, whose end vertex
            // verts[lastSegmentIndex + 1] is the last vertex.
            if (!isClosed && i == lastSegmentIndex)
            {
                // Derivative at t = 1, so the lead-out line continues the path's final direction
                // from the last vertex.
                endTangent = HermitePointTangent(1, p0, m0, p1, m1);
                endTangent.Normalize();
                endTangentAB.SetPoints(verts[lastSegmentIndex + 1], verts[lastSegmentIndex + 1] + stepEstimatedDistance * endTangent);

                endNormal = endTangent.PerpendicularCounterClockwise();
                endNormal.Normalize();
                endNormalAB.SetPoints(verts[lastSegmentIndex + 1], verts[lastSegmentIndex + 1] + stepEstimatedDistance * endNormal);
            }
        }
    }


    /// <summary>
    /// Maps a path coordinate to a point: tangentValue is distance along the path from verts[0] and
    /// normalValue is the offset along the left-hand normal. Unit tangent and normal come back
    /// through the out parameters.
    /// </summary>
    public override Vector2 GetPosition(PathVector pathPosition, out Vector2 tangent, out Vector2 normal)
    {
        Vector2 position;

        // Gives -1 when the distance lies outside every segment; the index is only read inside the
        // in-range branch below.
        int segIndex = GetIndexAtDistance(hermiteSegmentsData, pathPosition.tangentValue);

        if (pathPosition.tangentValue >= 0 && pathPosition.tangentValue < TotalDistance)
        {
            float segDistance = pathPosition.tangentValue - hermiteSegmentsData[segIndex].startDistance;

            float t;

            var steps = hermiteSegmentsData[segIndex].steps;
            // Step distances are segment-local, hence the subtraction of startDistance above.
            int stepIndex = GetIndexAtDistance(steps, segDistance);

            float segStepDistance = segDistance - steps[stepIndex].distanceAtA;
            // Linear map from chord distance to t inside the step. Example: T_A 1/3, T_B 2/3,
            // distanceAtA 1.2, length 1.0 and segment distance 1.7 is halfway, so t = 1/3 + 0.5 *
            // 1/3 = 0.5.
            t = steps[stepIndex].T_A + (segStepDistance / steps[stepIndex].Distance) * steps[stepIndex].DeltaT;



            tangent = HermiteInterpolationTangent(segIndex, t);

            normal = tangent.PerpendicularCounterClockwise().normalized;


            // The curve point is pushed sideways by normalValue, so negative values land to the
            // right of the travel direction.
            position = HermiteInterpolation(segIndex, t) + normal * pathPosition.normalValue;
        }
        else if (pathPosition.tangentValue < 0)
        {

            // Before the start, the frame comes from the first segment's tangent at t = 0.
            tangent = HermiteInterpolationTangent(0, 0);

            normal = tangent.PerpendicularCounterClockwise().normalized;
            // A closed path pins the point at verts[0] for negative distances; an open path
            // continues straight backwards along the start tangent, so distance -2 lies 2 units
            // behind verts[0].
            if (isClosed)
            {

                position = verts[0] + normal * pathPosition.normalValue;
            }
            else
            {

                position = verts[0] + pathPosition.tangentValue * tangent.normalized + normal * pathPosition.normalValue;
            }

        }
        else // > TotalDistance
        {
            // Reached for any distance at or beyond TotalDistance: a closed path returns to
            // verts[0] with the closing segment's end tangent, an open one extends straight past
            // the last vertex by the excess distance.
            if (isClosed)
            {
                tangent = HermiteInterpolationTangent(vertsTotal - 1, 1);

                normal = tangent.PerpendicularCounterClockwise().normalized;
                position = verts[0] + normal * pathPosition.normalValue;
            }
            else
            {
                tangent = HermiteInterpolationTangent(vertsTotal - 2, 1);

                normal = tangent.PerpendicularCounterClockwise().normalized;
                position = verts[vertsTotal - 1] + (pathPosition.tangentValue - TotalDistance) * tangent.normalized + normal * pathPosition.normalValue;
            }

        }

        // The curve derivative is not unit length, so the returned tangent is normalized here.
        tangent.Normalize();

        return position;
    }




    /// <summary>
    /// Inverse of GetPosition: finds the path distance of a position and uses its signed distance
    /// from the refined curve point as the normal value. Reads the steps built by Measure, and on
    /// open paths may move startNormalAB or endNormalAB.
    /// </summary>
    public override PathVector GetPathPosition(Vector2 position, out Vector2 tangent, out Vector2 normal)
    {
        HermiteStepAB closestStep = new HermiteStepAB();
        Vector2 distanceVector = Vector2.zero;
        Vector2 closestOffset = Vector2.zero;
        float distance = 0;
        float closestDistance = float.PositiveInfinity;

        // brute force check the closest step to the world position
        for (int i = 0; i < segmentsTotal; i++)
        {
            var segmentData = hermiteSegmentsData[i];
            var steps = segmentData.steps;
            if (steps == null)
            {
                // Stops at the first segment without steps; after Measure every segment has at
                // least one.
                break;
            }
            var stepsLength = steps.Length;
            for (int j = 0; j < stepsLength; j++)
            {
                // Steps are ranked by midpoint, so the chosen step has the nearest midpoint, which
                // need not be the nearest chord.
                distanceVector = position - steps[j].MidPoint;
                distance = distanceVector.magnitude;
                if (distance < closestDistance)
                {
                    closestOffset = distanceVector;
                    closestDistance = distance;
                    closestStep = steps[j];
                }
            }
        }

        distance = (startTangentAB.MidPoint - position).magnitude;

        // close in the hermite tangent value
        Vector2 closestHermitePoint;
        // Refines t inside the chosen step's range with 10 samples per pass over 2 passes.
        float closestT = GetClosestT(position, closestStep.segmentIndex, closestStep.T_A, closestStep.T_B, 10, 2, out closestHermitePoint);

        float value = 0;
        // On an open path, a nearest point within the first 1% of the first step's t range counts
        // as lying before the start: the position is projected onto the lead-in line by
        // intersecting it with a line through the position along startNormal, giving minus the
        // distance from verts[0].
        if (!isClosed && closestStep.segmentIndex == 0 && closestT < 0.01f * closestStep.DeltaT)
        {
            // calculate position on initial kinematic segment
            closestStep = startTangentAB;
            startNormalAB.SetPoints(position, position + startNormal);
            closestHermitePoint = (Vector2)startNormalAB.Interception(startTangentAB);
            value = -(closestHermitePoint - verts[0]).magnitude;
        }
        else if (!isClosed && closestStep.segmentIndex == (segmentsTotal - 1) && closestT > 1f - 0.01f * closestStep.DeltaT)
        {
            // calculate position on final kinematic segment
            closestStep = endTangentAB;
            // Same projection for a point near the end of the final segment, onto the lead-out
            // line; the distance past the last vertex is added to totalDistance.
            endNormalAB.SetPoints(position, position + endNormal);
            closestHermitePoint = (Vector2)endNormalAB.Interception(endTangentAB);
            value = totalDistance + (closestHermitePoint - verts[vertsTotal - 1]).magnitude;
        }
        else
        {
            // convert to distance co-ordinates
            float x = closestT - closestStep.T_A;
            // Reverses GetPosition's step mapping: the fraction of the step's t range becomes the
            // same fraction of its chord length. Example: T_A 0.5, DeltaT 0.25, closestT 0.6, step
            // length 2, distanceAtA 3 and segment start 10 give 10 + 3 + 2 * 0.4 = 13.8.
            value = hermiteSegmentsData[closestStep.segmentIndex].startDistance + closestStep.distanceAtA + closestStep.Distance * (x / closestStep.DeltaT);
        }


        // Recomputed from the refined point, replacing the midpoint offset found in the search.
        closestOffset = position - closestHermitePoint;

        closestDistance = closestOffset.magnitude;
        normal = closestOffset.normalized;

        // Clockwise from the offset direction points along the path when the position lies on the
        // left-hand side.
        tangent = normal.PerpendicularClockwise();
        float sign = Mathf.Sign(MathfExtensions.SignedEulerAngle(closestStep.Forward, closestOffset.normalized));
        // A point on the right gives the opposite offset, so both turn to keep the normal on the left.
        normal *= sign;
        tangent *= sign;

        // The signed offset becomes the normalValue of the returned coordinate.
        float valueDistance = closestDistance * sign;

        // The position is treated as terrain-local; the matrix only places the debug line in world
        // space, where it stays for 10 seconds.
        var terrainToWorldMatrix = terrain.transform.localToWorldMatrix;
        var worldPos = terrainToWorldMatrix.MultiplyPoint3x4(position);

        if (debug)
        {
            Debug.DrawLine(worldPos,
           terrainToWorldMatrix.MultiplyPoint3x4(closestHermitePoint),
           Color.yellow,
           10);
        }

        return new PathVector(value, valueDistance);
    }




    /// <summary>
    /// Narrows in on the t nearest to position on the given segment: each pass samples the middle
    /// of each of subdivisions equal slices of the range, then shrinks the range to the slice
    /// around the best sample. Example: range 0.2 to 0.3 with 10 slices samples 0.205 to 0.295; if
    /// 0.245 wins, the next pass spans 0.24 to 0.25, so two passes resolve t to 0.001.
    /// </summary>
    private float GetClosestT(Vector2 position, int vertIndex, float lowT, float highT, int subdivisions, int iterations, out Vector2 closestHermitePoint)
    {

        float closestDistance = Mathf.Infinity;
        float closestT = 0;
        Vector2 p0 = Vector2.zero;
        Vector2 m0 = Vector2.zero;
        Vector2 p1 = Vector2.zero;
        Vector2 m1 = Vector2.zero;
        GetHermiteInterpolationPoints(vertIndex, ref p0, ref m0, ref p1, ref m1);
        closestHermitePoint = Vector2.zero;
        for (int i = 0; i < iterations; i++)
        {

            float rangeT = highT - lowT;

            for (int j = 0; j < subdivisions; j++)
            {

                float normValue = (j + 0.5f) / subdivisions * rangeT + lowT;

                Vector2 interpolatedPoint = HermitePoint(normValue, p0, m0, p1, m1);
                float distance = (interpolatedPoint - position).magnitude;
                // closestDistance carries across passes, so a later sample replaces the best only
                // when strictly closer.
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestT = normValue;
                    closestHermitePoint = interpolatedPoint;
                }
            }

            lowT = closestT - 0.5f * rangeT / subdivisions;
            highT = closestT + 0.5f * rangeT / subdivisions;
        }

        return closestT;
    }




    /// <summary>
    /// Draws the four end lines in world space; after an end projection in GetPathPosition, a
    /// normal line shows that query's line rather than the one Measure built.
    /// </summary>
    public override void OnDrawGizmos()
    {
        var terrainToWorldMatrix = terrain.transform.localToWorldMatrix;

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(terrainToWorldMatrix.MultiplyPoint3x4(startTangentAB.A), terrainToWorldMatrix.MultiplyPoint3x4(startTangentAB.B));

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(terrainToWorldMatrix.MultiplyPoint3x4(startNormalAB.A), terrainToWorldMatrix.MultiplyPoint3x4(startNormalAB.B));

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(terrainToWorldMatrix.MultiplyPoint3x4(endTangentAB.A), terrainToWorldMatrix.MultiplyPoint3x4(endTangentAB.B));


        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(terrainToWorldMatrix.MultiplyPoint3x4(endNormalAB.A), terrainToWorldMatrix.MultiplyPoint3x4(endNormalAB.B));
    }



    /// <summary>
    /// Evaluates segment p0Index at t; for the last vertex of an open path the points stay zero and
    /// the origin is returned.
    /// </summary>
    public Vector2 HermiteInterpolation(int p0Index, float t)
    {
        Vector2 p0 = new Vector2();
        Vector2 m0 = new Vector2();
        Vector2 p1 = new Vector2();
        Vector2 m1 = new Vector2();
        GetHermiteInterpolationPoints(p0Index, ref p0, ref m0, ref p1, ref m1);

        return HermitePoint(t, p0, m0, p1, m1);
    }



    /// <summary>
    /// Like HermiteInterpolation but returns the unnormalized derivative.
    /// </summary>
    public Vector2 HermiteInterpolationTangent(int p0Index, float t)
    {
        Vector2 p0 = new Vector2();
        Vector2 m0 = new Vector2();
        Vector2 p1 = new Vector2();
        Vector2 m1 = new Vector2();
        GetHermiteInterpolationPoints(p0Index, ref p0, ref m0, ref p1, ref m1);

        return HermitePointTangent(t, p0, m0, p1, m1);
    }



    /// <summary>
    /// Fills the end points and tangents of the segment starting at p0Index. Neighbour indices wrap
    /// on a closed path and clamp to the first or last vertex on an open one, so open-end tangents
    /// use one-sided differences. For an open path's last vertex nothing is written and the ref
    /// arguments keep their passed values.
    /// </summary>
    public void GetHermiteInterpolationPoints(int p0Index, ref Vector2 p0, ref Vector2 m0, ref Vector2 p1, ref Vector2 m1)
    {
        int totalVerts = vertsTotal;

        if (!isClosed && p0Index == totalVerts - 1)
        {
            return;
        }

        // create the hint interpolation points
        int p_1Index = p0Index - 1;
        p_1Index = isClosed ? (p_1Index < 0 ? totalVerts - 1 : p_1Index) : (p_1Index < 0 ? 0 : p_1Index);

        Vector2 p_1 = verts[p_1Index];

        p0 = verts[p0Index];

        Vector2 n0 = new Vector2();

        int p1Index = p0Index + 1;
        p1Index = isClosed ? p1Index % totalVerts : (p1Index > totalVerts - 1 ? totalVerts - 1 : p1Index);

        p1 = verts[p1Index];

        Vector2 n1 = new Vector2();

        int p2Index = p0Index + 2;
        p2Index = isClosed ? p2Index % totalVerts : (p2Index > totalVerts - 1 ? totalVerts - 1 : p2Index);

        Vector2 p2 = verts[p2Index];

        // n0 reduces to p0 + (p1 - p_1) / 2, so m0 is half the vector from the previous to the
        // next vertex; m1 likewise is half of p2 - p0.
        n0.x = (p0.x - p_1.x) / 2 + (p1.x - p0.x) / 2 + p0.x;
        n0.y = (p0.y - p_1.y) / 2 + (p1.y - p0.y) / 2 + p0.y;

        n1.x = (p1.x - p0.x) / 2 + (p2.x - p1.x) / 2 + p1.x;
        n1.y = (p1.y - p0.y) / 2 + (p2.y - p1.y) / 2 + p1.y;

        m0 = n0 - p0;
        m1 = n1 - p1;
    }



    /// <summary>
    /// Binary search that relies on segments being in increasing, contiguous distance order; ranges
    /// are half-open, so a distance equal to a segment's end belongs to the next one, and a
    /// distance below 0 or at or past the last end gives -1.
    /// </summary>
    public static int GetIndexAtDistance(HermiteSegmentData[] distances, float distance)
    {
        var length = distances.Length;

        int low = 0;
        int high = distances.Length - 1;
        int middle = 0;

        while (low <= high)
        {
            middle = (low + high) / 2;
            if (distance >= distances[middle].startDistance && distance < distances[middle].endDistance)
            {
                return middle;
            }
            if (distance < distances[middle].startDistance)
            {
                high = middle - 1; //the node is on the left side of the middle range, decriment high to search the left side
            }
            else
            {
                low = middle + 1; //the node is on the right side of the middle range, increment low to search the right side
            }
        }

        return -1;
    }


    /// <summary>
    /// Same search over one segment's steps, using their segment-local distanceAtA and distanceAtB.
    /// </summary>
    public static int GetIndexAtDistance(HermiteStepAB[] steps, float distance)
    {
        var length = steps.Length;

        int low = 0;
        int high = length - 1;
        int middle = 0;

        while (low <= high)
        {
            middle = (low + high) / 2;
            if (distance >= steps[middle].distanceAtA && distance < steps[middle].distanceAtB)
            {
                return middle;
            }
            if (distance < steps[middle].distanceAtA)
            {
                high = middle - 1; //the node is on the left side of the middle range, decriment high to search the left side
            }
            else
            {
                low = middle + 1; //the node is on the right side of the middle range, increment low to search the right side
            }
        }

        return -1;
    }


}
