/// <summary>
/// Sniper viking logic that picks its shot skill from upgrades and drops bonus gold where it stands
/// after each kill.
/// </summary>
public class LogicVikingSniperPiece : LogicVikingPiece
{
    private CEventSlot _onBullsEye = new CEventSlot(),
        _onHunter = new CEventSlot();

    public IEventRegister OnBullseye { get { return _onBullsEye; } }
    public IEventRegister OnHunter { get { return _onHunter; } }

    public LogicVikingSniperPiece(PiecePosition pos, ILogicBoard board, IVikingData data) : base(pos, board, data)
    {
        Skill = GetSkill(this, board, data);

        // Upgrades (0,1) and (2,1) give a Bounty of 0, 10 or 20; Skill is built first since
        // GetSkill does not read Bounty.
        if(data.HasUpgrade(0,1))
            Bounty += 10;
        if (data.HasUpgrade(2, 1))
            Bounty += 10;
    }

    private uint Bounty { get; set; }
    private IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data)
    {
        // Crit bonus is 0, 20 or 40 from upgrades (0,2) and (2,2); (3,1) adds 20 burn bonus and
        // (3,2) turns burning on.
        var critBonus = 0;
        if (data.HasUpgrade(0, 2))
            critBonus += 20;
        if (data.HasUpgrade(2, 2))
            critBonus += 20;

        var burnBonus = 0;
        if (data.HasUpgrade(3, 1))
            burnBonus += 20;
        var burn = data.HasUpgrade(3, 2);


        // Upgrade (1,1) is checked before (1,2), so a sniper owning both gets the enhanced
        // piercing shot.
        if (data.HasUpgrade(1, 1))
            return new EnhancedPiercingShotSkill(viking, board, _events.EnhancedSkillTrigger, critBonus, burnBonus, burn, _onBullsEye, _onHunter);


        if (data.HasUpgrade(1, 2))
            return new BarbedShotSkill(viking, board, _events.ReplacementSkillTrigger, critBonus, burnBonus, burn, _onBullsEye,_onHunter);

        return new PiercingShotSkill(viking, board, _events.BasicSkillTrigger, critBonus, burnBonus, burn, _onBullsEye, _onHunter);
    }

    public override void NotifyKill(PiecePosition pos)
    {
        base.NotifyKill(pos);
        // GoldBalance.MakeDrops splits the bounty into drops, each added at the sniper's own
        // position rather than at the kill position.
        if (Bounty > 0)
        {
            var drops = GoldBalance.MakeDrops(Bounty);
            for (int i = 0; i < drops.Count; i++)
            {
                Board.AddDrop(this.Position,drops[i]);
            }
        }
    }
}
