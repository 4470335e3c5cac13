/// <summary>
/// Names two kinds of input, KEYBOARD and TOUCH, which get the default values 0 and 1.
/// </summary>
public enum InputType
{
    KEYBOARD,
    TOUCH
}
