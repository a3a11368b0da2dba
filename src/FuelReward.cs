/*
 * Reward that adds a fixed amount of fuel to the party's economy and then asks PartyManager to
 * save.
 */
using UnityEngine;

public class FuelReward : IReward {

    private uint value;
    
    public FuelReward(uint value) {
        this.value = value;
    }

    public void Give() {
        PartyManager.Party.Economy.GiveFuel(value);
        PartyManager.RequestSave();
    }

    public uint Fuel {
        get {
            return value;
        }
    }

    public string Description {
        get {
            return "FuelReward:" + value;
        }
    }
}
