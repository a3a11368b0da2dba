/*
 * Arrow-trap logic whose projectile hits with power 1 and stops after one hit, worth 25 XP.
 * ProjectileRange is not overridden, so it keeps the base value. The constructor is private, so
 * instances come only from the direction factories or Random.
 */
using System;

public sealed class LogicWoodenTrapPiece : LogicArrowTrapPiece {
    private LogicWoodenTrapPiece(PiecePosition pos, ILogicBoard board, EDirection direction)
    : base(pos, board, direction) {
    }

    /// <summary>
    /// Lowest hit power of the three trap kinds here; the stone and fire traps use 2.
    /// </summary>
    protected override int ProjectileHitPower {
        get {
            return 1;
        }
    }

    protected override int ProjectileMaxHits {
        get {
            return 1;
        }
    }

    protected override uint XP {
        get {
            return 25;
        }
    }

    public static LogicWoodenTrapPiece North(PiecePosition pos, ILogicBoard board) {
        return new LogicWoodenTrapPiece(pos, board, EDirection.NORTH);
    }

    public static LogicWoodenTrapPiece South(PiecePosition pos, ILogicBoard board) {
        return new LogicWoodenTrapPiece(pos, board, EDirection.SOUTH);
    }

    public static LogicWoodenTrapPiece West(PiecePosition pos, ILogicBoard board) {
        return new LogicWoodenTrapPiece(pos, board, EDirection.WEST);
    }

    public static LogicWoodenTrapPiece East(PiecePosition pos, ILogicBoard board) {
        return new LogicWoodenTrapPiece(pos, board, EDirection.EAST);
    }

    /// <summary>
    /// On integers, Range(0, 4) gives 0 to 3 and 3 falls to default, so each of the four directions
    /// is equally likely.
    /// </summary>
    public static LogicWoodenTrapPiece Random(PiecePosition pos, ILogicBoard board) {
        int value = UnityEngine.Random.Range(0, 4);
        switch (value) {
            case 0: {
                    return North(pos, board);
                }
            case 1: {
                    return South(pos, board);
                }
            case 2: {
                    return West(pos, board);
                }
            default: {
                    return East(pos, board);
                }
        }
    }
}
