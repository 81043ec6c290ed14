/// <summary>
/// A ground spider: walks along the path toward the player.
/// </summary>
public class Spider : AbstractEnemy
{
    public float walkSpeed = -3f;

    protected override void Move(float deltaTime)
    {
        MoveBy(new PathVector(walkSpeed * deltaTime, 0));
    }
}
