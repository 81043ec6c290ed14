// TODO: the PrairieDog enemy.
public class PrairieDog : AbstractEnemy
{
}
