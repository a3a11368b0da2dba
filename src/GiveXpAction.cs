/// <summary>
/// Grants an XP reward of the given amount and type each time it starts. Stop and immediate stop do
/// nothing, so the reward is never taken back.
/// </summary>
public class GiveXpAction : BaseLevelAction {

    private uint m_value;
    private EXpRewardType _type;

    public GiveXpAction(uint xp, EXpRewardType type)
    {
        m_value = xp;
        _type = type;
    }

	protected sealed override void Start()
    {
        XpReward xp = new XpReward(m_value, _type);
        xp.Give();
	}

    protected override void Stop()
    {
    }

    protected override void StopImediatly()
    {
    }

    public override string ToString()
    {
        return string.Format("[GiveXP:{0},{1}]", m_value, _type);
    }
}
