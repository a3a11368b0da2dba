/*
 * Counts hires made while the quest is active. Start hooks the party's hire event to add one to
 * the persistent count, Stop removes the hook, and completion compares Progress with the requested
 * number.
 */
using UnityEngine;

public class HireNewVikingQuestLogic : BasicQuestLogic
{
    private int _count;

    public HireNewVikingQuestLogic(int count)
    {
        _count = count;
    }

    private static CEventSlot _slot = new CEventSlot();

    public override bool IsCompleted
    {
        get
        {
            return Progress >= _count;
        }
    }

    public static void NotifyVikingsHire(IVikingData data)
    {
        _slot.Trigger();
    }

    public override string ToString()
    {
        return string.Format("Hire {0} vikings", _count);
    }

    public override string Description
    {
        get
        {
            return base.Description + "&<" + _count;
        }
    }

    private void Hire()
    {
        _persistentData.Count++;
    }

    public override void Start()
    {
        // The base start runs first. The IEventRegister cast then picks the parameterless
        // registration, so Hire ignores which viking was hired.
        base.Start();
        ((IEventRegister)PartyManager.Party.OnVikingHire).Register(Hire);
    }

    public override void Stop()
    {
        base.Stop();
        ((IEventRegister)PartyManager.Party.OnVikingHire).Unregister(Hire);
    }

}
