// TODO: the Turtle enemy.
public class Turtle : AbstractEnemy
{
}
