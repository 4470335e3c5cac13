/// <summary>
/// Three enum members, BUTTON, CHIPS and UNDO, numbered 0 to 2 by default.
/// </summary>
public enum Music
{
    BUTTON,
    CHIPS,
    UNDO
}
