/*
 * The concrete lava snail has four life, attack power 3 and 500 XP, and draws its countdown from 2
 * to 5 ticks, so an attack lands 4 to 7 counted ticks after each reset.
 */
using UnityEngine;

public class LogicLavaSnailPiece : LogicBaseLavaSnailPiece
{
    private const int K_LAVA_SNAIL_LIFE = 4;

    public LogicLavaSnailPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_LAVA_SNAIL_LIFE)
    {
    }

    public override int BaseAttackPower
    {
        get
        {
            return 3;
        }
    }

    protected override int MinDelay
    {
        get { return 2; }
    }

    protected override int MaxDelay
    {
        get { return 5; }
    }
	
	public override uint XP { get{ return 500; } }
}
