// TODO: the HangingSpider enemy.
public class HangingSpider : AbstractEnemy
{
}
