/*
 * A viking skill that can target any non-empty, destructible piece that isn't a viking. Use takes
 * exactly one valid position or returns CANCEL. Otherwise it passes a hit of 2 plus the damage
 * bonus to the virtual Strike, which queues it on the game stack, fires the target-hit trigger
 * with the position, and returns USED. Subclasses override Strike to add effects around the queued
 * hit.
 */
using System.Collections.Generic;

public class MotarSkill : BaseVikingSkill {

	IEventTrigger<PiecePosition> _onTargetHit;

	public MotarSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse) {
		_onTargetHit = onTargetHit;
	}

	int Damage { get { return 2 + DamageBonus; } }

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				if(!piece.IsEmpty && !piece.IsViking && piece.IsDestructable && Board.Contains(piece.Position))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		if(positions.Length != 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		PiecePosition target = positions[0];
		Strike(target, HitInfo.DefaultVikingHit(Damage));
		_onTargetHit.Trigger(target);

		return ESkillUseResult.USED;
	}

	protected virtual void Strike(PiecePosition target, IHitInfo hit) {
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, hit, -1));
	}

	public override string Name { get { return "MORTAR_SKILL"; } }
}
