/*
 * A base for skills chosen across two cells. Subclasses decide which cells can be targets
 * (IsFirst), which neighbours can come second (IsSecond) and what the skill does (Cast). Use
 * stores the target between calls so SecondValidPositions can list its neighbours. The target is
 * cleared once a second cell arrives or RemoveFocus is called.
 */
using System.Collections.Generic;

// A skill cast in two taps (or a 2-cell drag): a target first, then a second cell next to it.
public abstract class TwoStepSkill : BaseVikingSkill {

	PiecePosition _target;

	protected TwoStepSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	protected abstract bool IsFirst(PiecePosition p);

	protected abstract bool IsSecond(PiecePosition target, PiecePosition second);

	protected abstract void Cast(PiecePosition target, PiecePosition second);

	public override void RemoveFocus() {
		_target = null;
	}

	bool IsTarget(PiecePosition p) {
		// A cell is a target only if at least one neighbour passes IsSecond, so a piece with no
		// usable neighbour is never offered.
		return Board.Contains(p) && IsFirst(p) && Board.GetAdjacents(p).Exists((d) => IsSecond(p, d));
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				if(IsTarget(piece.Position))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override List<PiecePosition> SecondValidPositions {
		get {
			if(_target == null)
				return new List<PiecePosition>();
			return Board.GetAdjacents(_target).FindAll((d) => IsSecond(_target, d));
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		// The first position is always the target and the last is the second; a drag through A, B,
		// C casts on A with C and ignores B.
		PiecePosition target = positions[0];
		if(!IsTarget(target))
			return ESkillUseResult.CANCEL;

		_target = target;
		// A single position only stores the target and returns NOT_USED, waiting for the second
		// cell.
		if(positions.Length < 2)
			return ESkillUseResult.NOT_USED;

		PiecePosition second = positions[positions.Length - 1];
		// The target is dropped before the second cell is checked, so a bad second cell cancels
		// the whole choice and the next use must pick a target again.
		_target = null;
		if(!IsSecond(target, second))
			return ESkillUseResult.CANCEL;

		Cast(target, second);
		return ESkillUseResult.USED;
	}
}
