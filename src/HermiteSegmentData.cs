/// <summary>
/// Measured data of one Hermite segment: its distance range along the path and its steps.
/// </summary>
public struct HermiteSegmentData
{
    public float startDistance;
    public float endDistance;
    public HermiteStepAB[] steps;
}
