/// <summary>
/// A round's state. STOP_COUNTDOWN comes first: a game holds it before its first round, and it takes
/// no bets.
/// </summary>
public enum GameState
{
    STOP_COUNTDOWN,
    COUNTDOWN,
    STOP_BETTING
}
