/// <summary>
/// State ids of GameSession, one play session.
/// </summary>
public enum GameStateID
{
    FTUE,
    Ready,
    Playing,
    Paused,
    Resuming,
    ResultScreen,
    BeingDefeated,
    Lost,
    Resetting,
    GoingAway,
    PromptingContinue,
    PromptingStartPowerUp,
    OutOfFuel
}
