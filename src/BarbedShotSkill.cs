public class BarbedShotSkill : PiercingShotSkill {

	public BarbedShotSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int critBonus, int burnBonus, bool burn,
		IEventTrigger onBullseye, IEventTrigger onHunter) : base(viking, board, onUse, critBonus, burnBonus, burn, onBullseye, onHunter)
	{
	}

	protected override CCommand Shot(int damage, bool hunter) {
		if(hunter)
			damage += Constants.K_SNIPER_HUNTER_BARBED_PIERCE_DAMAGE_BONUS;

		// Two barbed arrows down the lane: each one stops in the first piece it hits.
		return Board.CommandFactory.PierceShotSequence(Viking, HitInfo.DefaultVikingHit(damage), 1, EDirection.EAST, EDirection.EAST);
	}

	public override string Name { get { return "BARBED_SHOT_SKILL"; } }
}
