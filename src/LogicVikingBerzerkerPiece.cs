/// <summary>
/// A berzerker piece whose upgrades set its passives and its skill. Upgrades (0,1) and (2,1) each
/// add the berzerk chance, and (0,2) and (2,2) each add the chance to heal 1 life on a kill. The
/// skill is an enhanced leap with (1,1), otherwise a whirlwind with (1,2), otherwise a plain leap,
/// with 1 extra power when (3,1) is held. Each hit received rolls the berzerk chance, and each kill
/// rolls the heal chance after the base kill handling.
/// </summary>
public class LogicVikingBerzerkerPiece : LogicVikingPiece
{
    public LogicVikingBerzerkerPiece(PiecePosition pos, ILogicBoard board, IVikingData data) : base(pos, board, data)
    {
        if (data.HasUpgrade(0, 1))
            BerzerkChance += Constants.K_BERZERKER_BERZERK_CHANCE;
        if (data.HasUpgrade(2, 1))
            BerzerkChance += Constants.K_BERZERKER_BERZERK_CHANCE;

        if (data.HasUpgrade(0, 2))
            LifeRecoverOnKillChance += Constants.K_BERZERKER_LIFE_RECOVER_ON_KILL_CHANCE;
        if (data.HasUpgrade(2, 2))
            LifeRecoverOnKillChance += Constants.K_BERZERKER_LIFE_RECOVER_ON_KILL_CHANCE;

        Skill = GetSkill(this, board, data);
    }

    private int BerzerkChance { get; set; }
    private int LifeRecoverOnKillChance { get; set; }

    private IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data)
    {
        var bonusPower = 0;
        if (data.HasUpgrade(3, 1))
            bonusPower += 1;

        if (data.HasUpgrade(1, 1))
            return new EnhancedLeapSkill(viking, board, _events.EnhancedSkillTrigger, bonusPower);
        if (data.HasUpgrade(1, 2))
            return new WhirlwindSkill(viking, board, _events.ReplacementSkillTrigger, bonusPower);
        return new LeapSkill(viking, board, _events.BasicSkillTrigger, bonusPower);
    }

    // Fury: a hit taken may send the berzerker into a berzerk that powers up its next attack.
    protected override void RecieveHit(IPiece source, IHitInfo hit)
    {
        if (GameDice.Predict(BerzerkChance, PassiveBonus, "Berzerk"))
        {
            AddStatus(new BerzerkStatus(Constants.K_BERZERKER_BERZERK_ATTACK_POWER), new DurationFactory.AttackCountInstance(1, this));
        }
    }

    public override void NotifyKill(PiecePosition pos)
    {
        base.NotifyKill(pos);
        if (GameDice.Predict(LifeRecoverOnKillChance, PassiveBonus, "Resolve"))
        {
            Life.Heal(1);
        }
    }
}
