/// <summary>
/// The centre of the TC1 table's wheels: the spinning centre art, the power spin sprite and the
/// coins. Everything Game calls on it is what WheelSTW does for the spin table, in the same form,
/// so it is WheelSTW under the name Game looks for.
/// </summary>
public class Wheel : WheelSTW
{
}
