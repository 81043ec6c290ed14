/*
 * Holds a line segment between two points and caches, each time SetPoints runs, its midpoint,
 * deltas, length, unit direction, angle in degrees and slope-intercept form. The slope form drives
 * GetY and Interception, which treat the segment as an infinite line.
 */
using UnityEngine;
using System;

public class LinearAB
{

    private Vector2 a;
    private Vector2 b;
    private Vector2 midPoint;
    private Vector2 forward;
    private float eulerAngle;
    private float distance;
    private float deltaY;
    private float deltaX;

    /// <summary>
    /// Slope form y = slope * x + yIntercept; for a vertical segment verticalX holds the line's x
    /// instead and isVertical is set.
    /// </summary>
    private float slope;
    private float yIntercept;
    private float verticalX;
    private bool isVertical;


    public LinearAB() { }



    public LinearAB(Vector2 a, Vector2 b)
    {
        this.SetPoints(a, b);
    }



    public Vector2 A
    {
        get { return this.a; }
    }


    public Vector2 B
    {
        get { return this.b; }
    }


    public Vector2 MidPoint
    {
        get { return this.midPoint; }
    }

    public Vector2 Forward
    {
        get { return this.forward; }
    }


    public float EulerAngle
    {
        get { return this.eulerAngle; }
    }


    public float Distance
    {
        get { return this.distance; }
    }


    public float DeltaY
    {
        get { return this.deltaY; }
    }


    public float DeltaX
    {
        get { return this.deltaX; }
    }


    public float Slope
    {
        get { return this.slope; }
    }

    public float YIntercept
    {
        get { return this.yIntercept; }
    }

    public float VerticalX
    {
        get { return this.verticalX; }
    }


    public bool IsVertical
    {
        get { return this.isVertical; }
    }



    /// <summary>
    /// Gives every field its value; the parameterless constructor leaves all of them zero. Returns
    /// this so calls can chain, and a zero-length segment gets a zero forward vector.
    /// </summary>
    public LinearAB SetPoints(Vector2 a, Vector2 b)
    {
        this.a = a;
        this.b = b;
        this.midPoint = (a + b) / 2;
        this.deltaY = b.y - a.y;
        this.deltaX = b.x - a.x;
        this.eulerAngle = Mathf.Atan2(this.deltaY, this.deltaX) * 180 / Mathf.PI;
        this.forward = new Vector2(this.deltaX, this.deltaY);
        this.distance = this.forward.magnitude;
        this.forward.Normalize();

        this.slope = deltaY / deltaX;
        this.yIntercept = a.y - this.slope * a.x;

        // Exact equality on x, so a nearly vertical segment keeps its very steep slope form.
        if (a.x == b.x)
        {
            this.verticalX = a.x;
            this.isVertical = true;
        }
        else
        {
            this.verticalX = float.NaN;
            this.isVertical = false;
        }


        return this;
    }




    public float GetY(float x)
    {
        return x * this.slope + this.yIntercept;
    }




    public float GetTheta()
    {
        return Mathf.Atan2(deltaY, deltaX);
    }



    /// <summary>
    /// Shifts both ends by offset along the left-hand perpendicular, since -cos(pi/2 - theta) is
    /// -sin(theta) and sin(pi/2 - theta) is cos(theta). Example: a segment along +x with offset 2
    /// moves by (0, 2).
    /// </summary>
    public Vector2[] GetOffsetAB(float offset)
    {
        float theta = this.GetTheta();
        float thetaComplement = Mathf.PI / 2 - theta;

        float opositeOffset = -Mathf.Cos(thetaComplement);
        float adjecentOffset = Mathf.Sin(thetaComplement);

        Vector2 a = new Vector2(this.a.x + offset * opositeOffset, this.a.y + offset * adjecentOffset);
        Vector2 b = new Vector2(this.b.x + offset * opositeOffset, this.b.y + offset * adjecentOffset);

        return new Vector2[] { a, b };
    }





    /// <summary>
    /// Intersects the two infinite lines; null when both are vertical or the slopes are equal.
    /// Example: y = x and y = -x + 2 meet at x = (2 - 0) / (1 - (-1)) = 1, y = 1.
    /// </summary>
    public Vector2? Interception(LinearAB other)
    {
        Vector2 intercept = Vector2.zero;

        if (!this.IsVertical && !other.IsVertical && this.Slope != other.Slope)
        {
            intercept.x = (other.YIntercept - this.YIntercept) / (this.Slope - other.Slope);
            intercept.y = (other.Slope * this.YIntercept - this.Slope * other.YIntercept) / (other.Slope - this.Slope);
        }
        else if (other.IsVertical && !this.IsVertical)
        {
            intercept.x = other.VerticalX;
            intercept.y = this.GetY(intercept.x);
        }
        else if (this.IsVertical && !other.IsVertical)
        {
            intercept.x = this.VerticalX;
            intercept.y = other.GetY(intercept.x);
        }
        else
        {
            return null;
        }

        return intercept;
    }

}
