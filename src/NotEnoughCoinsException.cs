/// <summary>
/// An exception with no message or fields of its own, built only through Exception's parameterless
/// constructor.
/// </summary>
public class NotEnoughCoinsException : System.Exception
{
    public NotEnoughCoinsException(): base()
    {
    }
}
