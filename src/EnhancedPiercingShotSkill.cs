/// <summary>
/// A piercing shot that keeps all of its base behaviour and arguments, but overrides the pierce
/// count to 3 and reports its own name key.
/// </summary>
public class EnhancedPiercingShotSkill : PiercingShotSkill {

	public EnhancedPiercingShotSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int critBonus, int burnBonus, bool burn,
		IEventTrigger onBullseye, IEventTrigger onHunter) : base(viking, board, onUse, critBonus, burnBonus, burn, onBullseye, onHunter)
	{
	}

	protected override int Pierces { get { return 3; } }

	public override string Name { get { return "ENHANCED_PIERCING_SHOT_SKILL"; } }
}
