using UnityEngine;

/// <summary>
/// One measured straight step of a Hermite segment: the curve parameters at its ends, its
/// distances from the segment start and the index of its segment.
/// </summary>
public class HermiteStepAB : LinearAB
{

    private float tA;
    private float tB;

    public float distanceAtA;
    public float distanceAtB;
    public int segmentIndex;


    public HermiteStepAB() { }



    public HermiteStepAB(Vector2 a, Vector2 b) : base(a, b) { }



    public void SetTs(float tA, float tB)
    {
        this.tA = tA;
        this.tB = tB;
    }


    public float T_A
    {
        get { return this.tA; }
    }


    public float T_B
    {
        get { return this.tB; }
    }


    public float DeltaT
    {
        get { return this.tB - this.tA; }
    }

}
