using UnityEngine;

/// <summary>
/// A spider hanging on its thread: goes up and down around the height it was placed at.
/// </summary>
public class HangingSpider : AbstractEnemy
{
    public float amplitude = 2f;

    protected override void Move(float deltaTime)
    {
        float previous = Mathf.Sin(phase);
        AdvancePhase(deltaTime);
        MoveBy(new PathVector(0, amplitude * (Mathf.Sin(phase) - previous)));
    }
}
