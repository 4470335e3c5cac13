/// <summary>
/// Messages shown in the games' status line and alert dialog.
/// </summary>
public static class Constants
{
    public const string BET_NOT_ACCEPTED = "Bet not accepted";
    public const string LAST_CHANCE = "Last chance";
    public const string MAX_LIMIT_REACHED = "Maximum bet limit reached";
    public const string NO_MORE_PLAY = "No more play";
    public const string NOT_ENOUGH_POINTS = "Not enough points";
    public const string PLACE_YOUR_CHIPS = "Place your chips";
    public const string YOU_WIN = "You win";
}
