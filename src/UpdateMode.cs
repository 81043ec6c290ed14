/// <summary>
/// Clock used by state and observer timers: Time.deltaTime, unscaledDeltaTime, fixedDeltaTime or
/// smoothDeltaTime.
/// </summary>
public enum UpdateMode
{
    Normal = 0,
    Unscaled,
    Fixed,
    Smooth
}
