/// <summary>
/// Skin of the rabbit, chosen in the store.
/// </summary>
public enum WokRabbitSkin
{
    Normal,
    Ninja,
    Zombie,
    SuperHero,
    Santa
}
