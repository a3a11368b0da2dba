/// <summary>
/// Armored lava snail with 5 life and base attack power 4. It sets the base class's MinDelay and
/// MaxDelay to 1 and 3 and is worth 650 XP.
/// </summary>
public class LogicArmoredLavaSnailPiece : LogicBaseLavaSnailPiece {
    public LogicArmoredLavaSnailPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 5) {
    }
    public override int BaseAttackPower {
        get {
            return 4;
        }
    }
    protected override int MinDelay {
        get {
            return 1;
        }
    }
    protected override int MaxDelay {
        get {
            return 3;
        }
    }
    public override uint XP {
        get {
            return 650;
        }
    }
}
