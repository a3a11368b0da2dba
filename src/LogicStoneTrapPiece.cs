/*
 * Arrow-trap logic whose projectile hits with power 2 and stops after one hit, worth 25 XP.
 * ProjectileRange is not overridden, so it keeps the base value. The constructor is private, so
 * instances come only from the direction factories or Random.
 */
using System;

public sealed class LogicStoneTrapPiece : LogicArrowTrapPiece {
    private LogicStoneTrapPiece(PiecePosition pos, ILogicBoard board, EDirection direction)
    : base(pos, board, direction) {
    }

    protected override int ProjectileHitPower {
        get {
            return 2;
        }
    }

    /// <summary>
    /// Caps each projectile at one hit, unlike LogicFireTrapPiece, which keeps the base maximum.
    /// </summary>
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

    public static LogicStoneTrapPiece North(PiecePosition pos, ILogicBoard board) {
        return new LogicStoneTrapPiece(pos, board, EDirection.NORTH);
    }

    public static LogicStoneTrapPiece South(PiecePosition pos, ILogicBoard board) {
        return new LogicStoneTrapPiece(pos, board, EDirection.SOUTH);
    }

    public static LogicStoneTrapPiece West(PiecePosition pos, ILogicBoard board) {
        return new LogicStoneTrapPiece(pos, board, EDirection.WEST);
    }

    public static LogicStoneTrapPiece East(PiecePosition pos, ILogicBoard board) {
        return new LogicStoneTrapPiece(pos, board, EDirection.EAST);
    }

    /// <summary>
    /// On integers, Range(0, 4) gives 0 to 3 and 3 falls to default, so each of the four directions
    /// is equally likely.
    /// </summary>
    public static LogicStoneTrapPiece Random(PiecePosition pos, ILogicBoard board) {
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
