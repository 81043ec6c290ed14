using UnityEngine;

/// <summary>
/// A prairie dog in its burrow: its head (the child holding the collider) pops up out of the ground
/// and hides again, once per period.
/// </summary>
public class PrairieDog : AbstractEnemy
{
    public Transform head;
    public float popHeight = 2f;

    protected override void Move(float deltaTime)
    {
        AdvancePhase(deltaTime);
        Vector3 position = head.localPosition;
        float sin = Mathf.Sin(phase);
        position.y = sin > 0f ? popHeight * sin : 0f;
        head.localPosition = position;
    }
}
