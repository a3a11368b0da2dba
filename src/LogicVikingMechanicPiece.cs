/// <summary>
/// Mechanic viking logic whose upgrades set two passive chances and pick its skill. Upgrades (0,1)
/// and (2,1) add 25 each to HealthCare, and (0,2) and (2,2) add 20 each to Maintenance. Tier 3
/// picks the enhancement, and (1,1) applies a shield to itself once during construction.
/// </summary>
public class LogicVikingMechanicPiece : LogicVikingPiece
{
    private CEventSlot _healthCare = new CEventSlot();
    private CEventSlot _maintenance = new CEventSlot();

    public LogicVikingMechanicPiece(PiecePosition pos, ILogicBoard board, IVikingData data) : base(pos, board, data)
    {
        if (data.HasUpgrade(0, 1))
            HealthCare += 25;

        if (data.HasUpgrade(2, 1))
            HealthCare += 25;

        if (data.HasUpgrade(0, 2))
            Maintenance += 20;

        if (data.HasUpgrade(2, 2))
            Maintenance += 20;

        EEnhance enh = EEnhance.NONE;
        if (data.HasUpgrade(3, 1))
            enh = EEnhance.ELETRICAL;
        // Checked after (3,1), so owning both upgrades ends with BIOLOGICAL.
        if (data.HasUpgrade(3, 2))
            enh = EEnhance.BIOLOGICAL;

        Skill = GetSkill(this, board, data, enh);
        if (data.HasUpgrade(1, 1))
        {
            var shield = new ShieldSkill(this, board, _events.EnhancedSkillTrigger, enh);
            shield.DirectUse(this);
        }
    }
    private int HealthCare { get; set; }
    private int Maintenance { get; set; }

    public CEventSlot OnHealthCare { get { return _healthCare; } }
    public CEventSlot OnMaintenance { get { return _maintenance; } }


    public override void NotifyAdjacentVikingKill(LogicVikingPiece viking, PiecePosition pos)
    {
        base.NotifyAdjacentVikingKill(viking, pos);
        // When an adjacent viking kills, each passive rolls independently; HealthCare 50 with
        // PassiveBonus 10 succeeds on rolls below 60, while HealthCare 0 never succeeds whatever
        // the bonus.
        if (GameDice.Predict(HealthCare, PassiveBonus, "HealthCare"))
        {
            viking.Life.Heal(1);
            _healthCare.Trigger();
        }
        if (GameDice.Predict(Maintenance, PassiveBonus,"Maintence"))
        {
            viking.Energy.Recover(1);
            _maintenance.Trigger();
        }
    }
    private IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data, EEnhance enhance)
    {
        // Upgrade (1,2) replaces the basic shield with an enhanced weapon on the replacement
        // trigger, using the same enhancement.
        if (data.HasUpgrade(1, 2))
            return new EnhancedWeaponSkill(viking, board, _events.ReplacementSkillTrigger, enhance);
        return new ShieldSkill(viking, board, _events.BasicSkillTrigger, enhance);
    }
    public enum EEnhance { NONE, ELETRICAL, BIOLOGICAL }
}
