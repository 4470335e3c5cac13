/// <summary>
/// How much of a random bet was placed.
/// </summary>
public enum RandomBet
{
    FULL,
    PARTIAL,
    NONE
}
