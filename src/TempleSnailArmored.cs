/// <summary>
/// Armored temple snail view using only the inherited monster view behavior.
/// </summary>
public class TempleSnailArmored : MonsterView<LogicArmoredTempleSnailPiece> 
{	
}
