/// <summary>
/// Temple snail view using only the inherited monster view behavior.
/// </summary>
public class TempleSnail : MonsterView<LogicTempleSnailPiece> 
{	
}
