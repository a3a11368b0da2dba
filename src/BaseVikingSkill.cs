/*
 * Base class for viking skills. Subclasses supply the target lists and Use. TryUse wraps Use and
 * fires the OnUse slot only when the result is USED.
 */
using System.Collections.Generic;

public abstract class BaseVikingSkill : IVikingSkill {
	CEventSlot _onUse = new CEventSlot();

	public BaseVikingSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) {
		Viking = viking; 
		if(onUse != null)
			_onUse.Register(onUse);
		Board = board;
	}

	public IEventRegister OnUse { get { return _onUse; } }

	protected ILogicBoard Board { get; private set; }

	protected LogicVikingPiece Viking { get; private set; }

	/// <summary>
	/// Read from the viking's hat through HatManager on each call, and 0 when no hat is returned.
	/// </summary>
	public int DamageBonus {
		get {
			Hat hat = HatManager.GetHat(Viking.VikingData);
			return (hat != null) ? hat.SkillDamageBonus : 0;
		}
	}

	public abstract List<PiecePosition> ValidPositions { get; }

	public virtual List<PiecePosition> SecondValidPositions { get { return new List<PiecePosition>(); } }

	public abstract string Name { get; }

	/// <summary>
	/// Calling Use directly skips the OnUse trigger, so callers that need listeners notified go
	/// through here.
	/// </summary>
	public ESkillUseResult TryUse(params PiecePosition[] positions) {
		ESkillUseResult r = Use(positions);
		if(r == ESkillUseResult.USED)
			_onUse.Trigger();
		return r;
	}

	public abstract void RemoveFocus();

	public abstract ESkillUseResult Use(params PiecePosition[] positions);
}
