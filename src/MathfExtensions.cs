using UnityEngine;

/// <summary>
/// Small math helpers missing from Mathf.
/// </summary>
public static class MathfExtensions
{
    /// <summary>
    /// Wraps value into [0, length), negatives included: -1 with length 4 gives 3.
    /// </summary>
    public static int RepeatInt(this int value, int length)
    {
        int result = value % length;
        if (result < 0)
        {
            result += length;
        }
        return result;
    }

    /// <summary>
    /// Signed angle in degrees from from to to, counter-clockwise positive, in (-180, 180].
    /// </summary>
    public static float SignedEulerAngle(Vector2 from, Vector2 to)
    {
        float cross = from.x * to.y - from.y * to.x;
        float dot = from.x * to.x + from.y * to.y;
        float angle = Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
        if (angle <= -180f)
        {
            angle = 180f;
        }
        return angle;
    }

    /// <summary>
    /// (x, y) turned a quarter clockwise: (y, -x).
    /// </summary>
    public static Vector2 PerpendicularClockwise(this Vector2 v)
    {
        return new Vector2(v.y, -v.x);
    }

    /// <summary>
    /// (x, y) turned a quarter counter-clockwise: (-y, x).
    /// </summary>
    public static Vector2 PerpendicularCounterClockwise(this Vector2 v)
    {
        return new Vector2(-v.y, v.x);
    }
}
