using System.Collections.Generic;

public class RicochetMotarSkill : BaseVikingSkill {

	IEventTrigger<PiecePosition> _onLeft;
	IEventTrigger<PiecePosition> _onRight;
	IEventTrigger<PiecePosition> _onUp;
	IEventTrigger<PiecePosition> _onDown;

	PiecePosition _target;

	public RicochetMotarSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse,
		IEventTrigger<PiecePosition> onLeft,
		IEventTrigger<PiecePosition> onRight,
		IEventTrigger<PiecePosition> onUp,
		IEventTrigger<PiecePosition> onDown) : base(viking, board, onUse)
	{
		_onLeft = onLeft;
		_onRight = onRight;
		_onUp = onUp;
		_onDown = onDown;
	}

	int Damage { get { return 2 + DamageBonus; } }

	public override void RemoveFocus() {
		_target = null;
	}

	bool IsTarget(PiecePosition p) {
		if(!Board.Contains(p))
			return false;
		IPiece piece = Board.GetPiece(p);
		return !piece.IsEmpty && !piece.IsViking && piece.IsDestructable;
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
			return Board.GetAdjacents(_target).FindAll(Board.Contains);
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		PiecePosition target = positions[0];
		if(!IsTarget(target))
			return ESkillUseResult.CANCEL;

		_target = target;
		if(positions.Length < 2)
			return ESkillUseResult.NOT_USED;

		PiecePosition ricochet = positions[positions.Length - 1];
		_target = null;
		if(!ricochet.IsAdjacent(target) || !Board.Contains(ricochet))
			return ESkillUseResult.CANCEL;

		// Hits the target, then bounces to the chosen adjacent cell.
		IHitInfo hit = HitInfo.DefaultVikingHit(Damage);
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, hit, -1));
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, ricochet, hit, -1));

		if(ricochet.X < target.X)
			_onLeft.Trigger(ricochet);
		else if(ricochet.X > target.X)
			_onRight.Trigger(ricochet);
		else if(ricochet.Y > target.Y)
			_onUp.Trigger(ricochet);
		else
			_onDown.Trigger(ricochet);

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "RICOCHET_MORTAR_SKILL"; } }
}
