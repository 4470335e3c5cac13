/// <summary>
/// One round of the player's game history, as the history web service lists it.
/// </summary>
public class History
{
    public string gameId;
    public int win;
    public int bet;
    public int bonusSpinVal;
    public string lucky;

    public History(string gameId, int win, int bet, int bonusSpinVal, string lucky)
    {
        this.gameId = gameId;
        this.win = win;
        this.bet = bet;
        this.bonusSpinVal = bonusSpinVal;
        this.lucky = lucky;
    }
}
