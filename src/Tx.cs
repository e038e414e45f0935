/// <summary>
/// A hit or lane effect of the games: the same effect as a button's (BtnTx).
/// </summary>
public class Tx : BtnTx
{
}
