/// <summary>
/// The frame highlight of the card wheel. GameJoker uses only what HighlightSTW already does:
/// frame, HighLightBG, Reset and PlayHighlightAnim.
/// </summary>
public class HighLightJJ : HighlightSTW {
}
