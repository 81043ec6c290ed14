// TODO: the FitRabbit enemy.
public class FitRabbit : AbstractEnemy
{
}
