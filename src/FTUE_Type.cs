/// <summary>
/// Kind of first-time-user tutorial a game session runs.
/// </summary>
public enum FTUE_Type
{
    Intro
}
