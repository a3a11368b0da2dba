/*
 * Tracks a viking's current and maximum energy (shown as mana), starting full, and reports new
 * values through OnChanged and gained amounts through OnRecover.
 */
using UnityEngine;

public class EnergyComponent
{
    CEventSlot<int> _onChange = new CEventSlot<int>();
    CEventSlot<int> _onRecover = new CEventSlot<int>();
    public EnergyComponent(int maximum)
    {
        Maximum = maximum;
        Current = Maximum;
    }

    //events
    public IEventRegister<int> OnChanged { get { return _onChange; } }
    public IEventRegister<int> OnRecover { get { return _onRecover; } }

    public void Consume() { Consume(1); }

    public void Consume(int cost)
    {
        // There is no lower bound here: consuming 3 with Current at 2 leaves -1, so Has is the way
        // to check affordability first.
        Current-=cost;
        _onChange.Trigger(Current);
    }


    public int Current { get; private set; }

    public bool Has(int costNeeded)
    {
        return Current>= costNeeded;
    }

    public void Boost(int i)
    {
        if (i<1)
            return;
        // Boost raises the maximum and current value by the same amount without firing OnChanged;
        // zero or negative boosts are ignored.
        Maximum+=i;
        Current+=i;
    }

    /// <summary>
    /// Resets mana to an absolute value.
    /// </summary>
    public void Reset(int value)
    {

        value=Mathf.Clamp(value,0,Maximum);
        if(Current!=value)
        {
            Current=value;
            _onChange.Trigger(Current);
        }
    }

    public void Recover(int val)
    {
        if (val <= 0 || Current >= Maximum)
            return;

        var oldValue = Current;
        Current += val;
        // OnRecover gets the amount actually gained after clamping: Current 4 of 5 with Recover(3)
        // ends at 5 and reports 1.
        Current = Mathf.Clamp(Current, 0, Maximum);
        
        _onChange.Trigger(Current);
        _onRecover.Trigger(Current - oldValue);
    }

    public int Maximum { get; private set; }

    //debugehr
    public override string ToString()
    {
        return string.Format("{0}|{1} of mana", Current, Maximum);
    }
}
