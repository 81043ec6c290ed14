/// <summary>
/// A jogging rabbit: runs forward along the path, slower than the player.
/// </summary>
public class FitRabbit : AbstractEnemy
{
    public float runSpeed = 8f;

    protected override void Move(float deltaTime)
    {
        MoveBy(new PathVector(runSpeed * deltaTime, 0));
    }
}
