/*
 * Pairs a layout pattern type with a balance instance and decides which board positions the
 * pattern covers. Every lane pattern accepts columns 2 through 8, narrowed to one row, BASE
 * accepts those columns in any row, and SPAWNS accepts only column 0.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceLayoutPattern {
	public enum EBalanceLayoutPatternType {
		BASE, LANE0_BOTTOM, LANE1, LANE2, LANE3, LANE4_TOP, SPAWNS
	}

	[SerializeField]
	private EBalanceLayoutPatternType _type;

	[SerializeField]
	private BalanceInstance _balance;

	public BalanceLayoutPattern() { }

	public BalanceLayoutPattern(EBalanceLayoutPatternType _type, BalanceInstance _balance) {
		this._type = _type;
		this._balance = _balance;
	}

	public EBalanceLayoutPatternType Pattern { get { return _type; } }
	public BalanceInstance Balance { get { return _balance; } }

	public bool PatternValidAt(PiecePosition pos) {
		// The column range is half-open, so X=2 and X=8 pass and X=9 fails. Columns 0 and 1 never
		// match a non-spawn pattern.
		bool validColRange = pos.X >= 2 && pos.X < 9;
		bool isSpawn = pos.X == 0;

		switch(_type) {
		case EBalanceLayoutPatternType.BASE: return validColRange;
		case EBalanceLayoutPatternType.LANE0_BOTTOM: return (validColRange && pos.Y == 0);
		case EBalanceLayoutPatternType.LANE1: return (validColRange && pos.Y == 1);
		case EBalanceLayoutPatternType.LANE2: return (validColRange && pos.Y == 2);
		case EBalanceLayoutPatternType.LANE3: return (validColRange && pos.Y == 3);
		case EBalanceLayoutPatternType.LANE4_TOP: return (validColRange && pos.Y == 4);
		case EBalanceLayoutPatternType.SPAWNS: return isSpawn;
		}

		return false;
	}
	
}
