/// <summary>
/// The TEZ1 game. Nothing gives it rules of its own, so it is Game under its own name; UIManager
/// finds it with GetComponent&lt;GameTez&gt;().
/// </summary>
public class GameTez : Game
{
}
