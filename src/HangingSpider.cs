using UnityEngine;

/// <summary>
/// A spider hanging on its thread: goes up and down around the height it was placed at.
/// </summary>
public class HangingSpider : AbstractEnemy
{
    public float amplitude = 2f;
    public float period = 2f;

    float phase;

    protected override void OnEnable()
    {
        base.OnEnable();
        phase = 0f;
    }

    protected override void Move(float deltaTime)
    {
        float previous = Mathf.Sin(phase);
        phase += 2f * Mathf.PI * deltaTime / period;
        MoveBy(new PathVector(0, amplitude * (Mathf.Sin(phase) - previous)));
    }
}
