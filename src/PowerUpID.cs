/// <summary>
/// State ids of PowerUpsModel. NoPowerUp must stay 0 and the others contiguous after it:
/// PowerUpsModelController picks a random power-up with Random.Range(1, count).
/// </summary>
public enum PowerUpID
{
    NoPowerUp = 0,
    GlidingWok,
    Invincibility,
    EnemiesFreezer,
    TimeAcceleration,
    TimeDeceleration
}
