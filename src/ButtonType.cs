/// <summary>
/// Six button kinds, valued 0 to 5 in declaration order.
/// </summary>
public enum ButtonType
{
    CLEAR,
    DOUBLE,
    INFO,
    REPEAT,
    ODDS,
    EVENS
}
