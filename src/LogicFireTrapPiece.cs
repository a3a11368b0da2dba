/*
 * Arrow-trap logic with a projectile hit power of 2, a range of 3 and an XP value of 25. The
 * constructor is private, so instances come only from the four direction factories or Random.
 */
using System;

public sealed class LogicFireTrapPiece : LogicArrowTrapPiece
{
	private LogicFireTrapPiece(PiecePosition pos, ILogicBoard board, EDirection direction)
		: base(pos, board, direction)
	{
	}

	protected override int ProjectileHitPower
	{
		get
		{
			return 2;
		}
	}

	protected override int ProjectileRange
	{
		get
		{
			return 3;
		}
	}

	protected override uint XP
	{
		get
		{
			return 25;
		}
	}

	public static LogicFireTrapPiece North(PiecePosition pos, ILogicBoard board)
	{
		return new LogicFireTrapPiece(pos, board, EDirection.NORTH);
	}

	public static LogicFireTrapPiece South(PiecePosition pos, ILogicBoard board)
	{
		return new LogicFireTrapPiece(pos, board, EDirection.SOUTH);
	}

	public static LogicFireTrapPiece West(PiecePosition pos, ILogicBoard board)
	{
		return new LogicFireTrapPiece(pos, board, EDirection.WEST);
	}

	public static LogicFireTrapPiece East(PiecePosition pos, ILogicBoard board)
	{
		return new LogicFireTrapPiece(pos, board, EDirection.EAST);
	}

	/// <summary>
	/// On integers, Range(0, 4) yields 0 to 3 and 3 falls to default, so each direction has a
	/// one-in-four chance.
	/// </summary>
	public static LogicFireTrapPiece Random(PiecePosition pos, ILogicBoard board)
	{
		int i = UnityEngine.Random.Range(0, 4);
		switch (i)
		{
			case 0:
				{
					return North(pos, board);

				}
			case 1:
				{
					return South(pos, board);
				}
			case 2:
				{
					return West(pos, board);
				}
			default:
				{
					return East(pos, board);
				}
		}
	}
}
