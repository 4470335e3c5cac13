/// <summary>
/// The win of one round by section.
/// </summary>
public class TotalWinAmount
{
    public int singleWin;
    public int doubleWin;
    public int tripleWin;
    public int andarWin;
    public int baharWin;
}
