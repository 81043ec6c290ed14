/// <summary>
/// Kind of a spawned item. ItemDefinition uses the name as the tag, so every name must equal the
/// tag of its item prefab.
/// </summary>
public enum ItemType
{
    None = 0,
    FitRabbit,
    Turtle,
    Spider,
    SurpriseBox,
    PUSlow,
    PUFast,
    PUFreeze,
    PUInvincible,
    PURocket,
    Coin,
    HangingSpider,
    PrairieDog
}
