/*
 * Keeps a party's gold and fuel as unsigned totals and settles transactions against them. Make
 * pays a transaction only when both totals cover its prices, raising the change events with
 * negative deltas; otherwise it returns a failure result naming the short resource. Every result
 * is logged in a private list. GiveGold and GiveFuel add the amount, raise the change event, then
 * clamp to the maximum. MaxGold reads the party's ship, so SetParty must run before any gold is
 * given.
 */
using System;
using System.Collections.Generic;

public class Economy : IGoldVault, IFuelVault, IEconomy
{
    public Economy()
    {
        m_transactions = new List<ITransactionResult>();
    }

    public ulong Gold
    {
        get
        {
            return GoldRawData;
        }
    }
    public ulong Fuel
    {
        get
        {
            return FuelRawData;
        }
    }

    /// <summary>
    /// Stored totals behind Gold and Fuel; the public setters let callers write them directly,
    /// skipping events and caps.
    /// </summary>
    public ulong GoldRawData { get; set; }

    public ulong FuelRawData { get; set; }

    private IVikingParty _party;

    private CEventSlot<int> _goldChanged = new CEventSlot<int>();
    private CEventSlot<int> _fuelChanged = new CEventSlot<int>();

    public IEventRegister<int> OnGoldValueChanged
    {
        get
        {
            return _goldChanged;
        }
    }
    public IEventRegister<int> OnFuelValueChanged
    {
        get
        {
            return _fuelChanged;
        }
    }

    public void SetParty(CVikingParty party)
    {
        _party = party;
    }

    public ulong MaxGold
    {
        get
        {
            // Base cap 2500, plus 2500 for GoldUpgrade and 5000 for SuperGoldUpgrade; a ship with
            // both caps gold at 10000.
            ulong maxGold = 2500;
            if (_party.Ship.Contains(ShipUpgradeFactory.GoldUpgrade))
                maxGold += 2500;
            if (_party.Ship.Contains(ShipUpgradeFactory.SuperGoldUpgrade))
                maxGold += 5000;
            return maxGold;
        }
    }
    public ulong MaxFuel
    {
        get
        {
            // Equals int.MaxValue.
            return 2147483647;
        }
    }

    /// <summary>
    /// Records every result Make returns, successes and failures alike.
    /// </summary>
    private List<ITransactionResult> m_transactions { get; set; }

    public ITransactionResult Make(IEconomyTransaction t)
    {
        ITransactionResult failed = new NotFinishedTransactionResult(t);

        // Both checks run first, so neither total is touched unless the whole transaction can be
        // paid.
        var ok_for_gold = GoldRawData >= t.GoldPrice;
        var ok_for_fuel = FuelRawData >= t.FuelPrice;

        if (ok_for_gold && ok_for_fuel)
        {
            ITransactionResult result = new SuccessTransactionResult(t);

            //gold transaction
            GoldRawData -= t.GoldPrice;
            // Deltas are negated prices, so a 500-gold purchase raises -500; a zero price still
            // raises a 0 event.
            _goldChanged.Trigger(-(int)t.GoldPrice);

            //fuel transaction
            FuelRawData -= t.FuelPrice;
            _fuelChanged.Trigger(-(int)t.FuelPrice);

            m_transactions.Add(result);
            return result;
        }
        //specific results
        else if (!ok_for_gold && ok_for_fuel)
        {
            // A single short resource picks the specific result: with 300 gold, 50 fuel and a
            // GoldTransaction of 500, fuel passes (50 >= 0) and the result is
            // InsulficientGoldTransactionResult.
            failed = new InsulficientGoldTransactionResult(t);
        }
        else if (ok_for_gold && !ok_for_fuel)
        {
            failed = new InsulficientFuelTransactionResult(t);
        }
        else
        {
            failed = new InsulficientFundsTransactionResult(t);
        }

        m_transactions.Add(failed);
        return failed;
    }

    private class SuccessTransactionResult : ITransactionResult
    {
        public SuccessTransactionResult(IEconomyTransaction t)
        {
            Transaction = t;
        }

        public bool Successful
        {
            get { return true; }
        }

        public IEconomyTransaction Transaction
        {
            get;
            private set;
        }

        public string Name
        {
            get { return "SuccessTransactionResult"; }
        }

        public string Description
        {
            get { return "SuccessTransactionResultDescription"; }
        }
    }

    private abstract class FailedTransactionResult : ITransactionResult
    {
        public FailedTransactionResult(IEconomyTransaction t)
        {
            Transaction = t;
        }

        public bool Successful
        {
            get { return false; }
        }

        public IEconomyTransaction Transaction
        {
            get;
            private set;
        }

        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Appends "Description" to Name, giving for example
        /// "InsulficientGoldTransactionResultDescription".
        /// </summary>
        public string Description
        {
            get { return Name + "Description"; }
        }
    }

    private class InsulficientFundsTransactionResult : FailedTransactionResult
    {
        public InsulficientFundsTransactionResult(IEconomyTransaction t)
            : base(t)
        { }

        public override string Name
        {
            get { return "InsulficientFundsTransactionResult"; }
        }
    }
    private class InsulficientGoldTransactionResult : FailedTransactionResult
    {
        public InsulficientGoldTransactionResult(IEconomyTransaction t)
            : base(t)
        { }

        public override string Name
        {
            get { return "InsulficientGoldTransactionResult"; }
        }
    }
    private class InsulficientFuelTransactionResult : FailedTransactionResult
    {
        public InsulficientFuelTransactionResult(IEconomyTransaction t)
            : base(t)
        { }

        public override string Name
        {
            get { return "InsulficientFuelTransactionResult"; }
        }
    }

    private class NotFinishedTransactionResult : FailedTransactionResult
    {
        public NotFinishedTransactionResult(IEconomyTransaction t)
            : base(t)
        { }

        public override string Name
        {
            get { return "NotFinishedTransactionResult"; }
        }
    }

    public void GiveGold(uint gold)
    {
        GoldRawData += gold;
        _goldChanged.Trigger((int)gold);
        var max = MaxGold;
        // The event is raised with the full amount before the clamp; starting at 2400 with a 2500
        // cap, GiveGold(300) raises +300 and leaves 2500.
        if (GoldRawData > max)
        { GoldRawData = max; }
    }
    /// <summary>
    /// Same as GiveGold but capped by MaxFuel, which does not depend on the party.
    /// </summary>
    public void GiveFuel(uint fuel)
    {
        FuelRawData += fuel;
        _fuelChanged.Trigger((int)fuel);
        var max = MaxFuel;
        if (FuelRawData > max)
        { FuelRawData = max; }
    }
}
