/// <summary>
/// One drawn number of a game's result history, with its bonus spin value.
/// </summary>
public class SpinHistory
{
    public string luckyNo;
    public int bonusSpin;

    public SpinHistory(string luckyNo, int bonusSpin)
    {
        this.luckyNo = luckyNo;
        this.bonusSpin = bonusSpin;
    }
}
