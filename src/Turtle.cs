/// <summary>
/// A turtle: walks slowly along the path.
/// </summary>
public class Turtle : AbstractEnemy
{
    public float walkSpeed = 2f;

    protected override void Move(float deltaTime)
    {
        MoveBy(new PathVector(walkSpeed * deltaTime, 0));
    }
}
