/// <summary>
/// Seven values, 0 to 6, each an index into AudioManager.effectsClips.
/// </summary>
public enum Effects
{
    PLACE_BETS,
    FINAL_CHANCE,
    NO_MORE_BET,
    WHEEL2,
    WIN,
    WIN_JJ,
    COIN_ANIMATION
}
