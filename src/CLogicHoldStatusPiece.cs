/// <summary>
/// Empty, damage-ignoring piece that holds a status effect for its slot. Calling AddStatus writes
/// that effect, such as a spike trap, into the board's status at its position.
/// </summary>
public class CLogicHoldStatusPiece : LogicPiece {
    private EStatusPieceType _type;

    public CLogicHoldStatusPiece(PiecePosition pos, ILogicBoard board, EStatusPieceType type) : base(pos, board) {
        IgnoreDamage.Request(this);
        _type = type;
    }

    /// <summary>
    /// Only SPIKE_TRAP is handled; any other type adds nothing.
    /// </summary>
    public void AddStatus() {
        switch (_type) {
            case EStatusPieceType.SPIKE_TRAP:
                Board.Status.AddSpikeTrap(Position);
                break;
        }
    }

    public override bool IsEmpty {
        get { return true; }
    }
}
