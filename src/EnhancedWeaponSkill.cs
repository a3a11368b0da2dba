/*
 * Skill that empowers another viking. Targets are every viking piece on the board except the
 * caster. Use needs exactly one target and queues an EnhancedWeaponStatus whose duration is
 * counted on the target's AfterAttackPowerAcquire with a count of 1. The BIOLOGICAL enhance also
 * queues a heal of 2.
 */
using System.Collections.Generic;

public class EnhancedWeaponSkill : BaseVikingSkill {

	public EnhancedWeaponSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	LogicVikingMechanicPiece.EEnhance _enhance;

	public EnhancedWeaponSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, 
		LogicVikingMechanicPiece.EEnhance enhance) : this(viking, board, onUse)
	{
		_enhance = enhance;

		// Only BIOLOGICAL sets a flag here; ELETRICAL changes only the damage bonus below.
		switch(enhance) {
		case LogicVikingMechanicPiece.EEnhance.BIOLOGICAL:
			Heal = true;
			break;	
		case LogicVikingMechanicPiece.EEnhance.ELETRICAL:
			break;	
		}
	}

	bool Heal { get; set; }

	int WeaponDamageBonus {
		get {
			// 3 for ELETRICAL and 2 otherwise, plus the hat bonus, e.g. ELETRICAL with a hat bonus
			// of 1 gives 4. The value is taken when Use creates the status.
			return ((_enhance == LogicVikingMechanicPiece.EEnhance.ELETRICAL)? 3: 2) + DamageBonus;
		}	
	}

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				if(piece.IsViking && !piece.Equals(Viking))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		if(positions.Length != 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		PiecePosition target = positions[0];

		ILogicVikingPiece hero = Board.GetPiece(target) as ILogicVikingPiece;
		// The targets come from IsViking pieces, but the cast can still fail, and that gives
		// CANCEL.
		if(hero == null)
			return ESkillUseResult.CANCEL;

		CountTickTriggerDuration countTick = new CountTickTriggerDuration(Board, hero.Events.AfterAttackPowerAcquire, 1);
		CCommand cmd = Board.CommandFactory.CreateAddStatusCommand(Viking, hero, new LogicVikingPiece.EnhancedWeaponStatus(WeaponDamageBonus), countTick);
		Board.GameStack.AddCommand(cmd); 

		LogicVikingPiece heroWasVi = hero as LogicVikingPiece;
		// The heal needs both the Heal flag and the concrete LogicVikingPiece type.
		if(heroWasVi != null && Heal) {
			cmd = Board.CommandFactory.CreateHealCommand(Viking, heroWasVi, 2);
			Board.GameStack.AddCommand(cmd);
		}
		
		return ESkillUseResult.USED;
	}

	/// <summary>
	/// Prefixed with the enum name, e.g. BIOLOGICAL_ENHANCED_WEAPON_SKILL.
	/// </summary>
	public override string Name { get { return _enhance + "_ENHANCED_WEAPON_SKILL"; } }
}
