/// <summary>
/// The AB1 game. It is played on the TC1 table with TC1's rules, so it is Game under its own name;
/// UIManager finds it with GetComponent&lt;GameAB&gt;().
/// </summary>
public class GameAB : Game
{
}
