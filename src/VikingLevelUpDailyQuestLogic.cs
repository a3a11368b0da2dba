/*
 * Completes when any party viking crosses the target level while the quest is active. Start
 * subscribes to the level changes of every pool member, and to the hire event so new vikings are
 * watched too. A crossing sets the completed flag in _persistentData, and Stop removes every
 * subscription. Progress shows the highest level still below the target.
 */
using System.Collections.Generic;

public class VikingLevelUpDailyQuestLogic : BasicQuestLogic
{
    private int _desiredLevel;


    /// <summary>
    /// Vikings whose level event is hooked, so each is subscribed once and can be unhooked in Stop.
    /// </summary>
    private List<IVikingData> _registers = new List<IVikingData>();

    public VikingLevelUpDailyQuestLogic(int level)
    {
        _desiredLevel = level;
    }

    private int CloserLevel()
    {
        IVikingParty party = PartyManager.Party;

        List<IVikingData> datas = party.Pool;

        int maxLevel = 0;

        for (int i = 0; i < datas.Count; ++i)
        {
            IVikingData data = datas[i];

            int vikingLevel = data.CalculateLevel();

            // Levels at or above the target are skipped: with a target of 5 and levels 2, 7 and 4,
            // the result is 4. An empty pool gives 0.
            if (maxLevel < vikingLevel && vikingLevel < _desiredLevel)
            {
                maxLevel = vikingLevel;
            }
        }

        return maxLevel;
    }

    public override int Progress
    {
        get
        {
            return IsCompleted ? _desiredLevel : CloserLevel();
        }
    }

    public override int Total
    {
        get
        {
            return _desiredLevel;
        }
    }

    private void HireViking(IVikingData data)
    {
        Register(data);
    }
    private void LevelUp(int newlevel, int oldLevel)
    {
        // Only a change that crosses the target counts. With a target of 5, going from 4 to 5 or
        // from 3 to 6 completes it, but 5 to 6 does not, so a viking already at the target when
        // Start runs never triggers it.
        if (_desiredLevel > oldLevel && _desiredLevel <= newlevel)
        {
            _persistentData.IsCompleted = true;
        }
    }

    private bool Register(IVikingData data)
    {
        if (_registers.Contains(data))
        {
            return false;
        }

        _registers.Add(data);
        data.OnLevelChanged.Register(LevelUp);

        return true;
    }

    public override void Start()
    {
        base.Start();
        IVikingParty party = PartyManager.Party;
        party.OnVikingHire.Register(HireViking);
        List<IVikingData> datas = party.Pool;

        for (int i = 0; i < datas.Count; ++i)
        {
            IVikingData data = datas[i];
            Register(data);
        }

    }

    public override void Stop()
    {
        base.Stop();
        PartyManager.Party.OnVikingHire.Unregister(HireViking);
        for (int i = 0; i < _registers.Count; ++i)
        {
            IVikingData data = _registers[i];
            data.OnLevelChanged.Unregister(LevelUp);
        }
        _registers.Clear();
    }

    public override string ToString()
    {
        return string.Format("Reach Level {0}", _desiredLevel);
    }

    public override string Description
    {
        get
        {
            return base.Description + "&<" + _desiredLevel;
        }
    }
}
