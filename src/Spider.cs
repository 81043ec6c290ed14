// TODO: the Spider enemy.
public class Spider : AbstractEnemy
{
}
