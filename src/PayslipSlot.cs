/// <summary>
/// One line of the pay slip: a seat, the chips on it and what it pays if it wins.
/// </summary>
public class PayslipSlot
{
    public string seat;
    public int chip;
    public int winPrize;

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.seat = seat;
        this.chip = chip;
        this.winPrize = winPrize;
    }
}
