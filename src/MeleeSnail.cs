/// <summary>
/// View bound to LogicMeleeSnailPiece that uses the base monster view unchanged.
/// </summary>
public class MeleeSnail : MonsterView<LogicMeleeSnailPiece> {
}
