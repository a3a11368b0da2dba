/*
 * Gives one hat of a set rank, of the chosen type or random when the type is null, subject to a
 * percentage roll.
 */
using UnityEngine;
using System;

public class HatReward : IReward {

    private EHatType? _type;
    private int _chance;
    private int _rank;
    
    public HatReward(int rank, int chance = 100) : this(null, rank, chance) {}

    public HatReward(EHatType? type, int rank, int chance = 100) {
        _chance = chance;
        _type = type;
        _rank = rank;
    }

    /// <summary>
    /// True only when chance is below 100 and rank is at most 1, the ranks at which a failed roll
    /// leaves focoffset at or below zero.
    /// </summary>
    public bool IsChance {
        get {
            if(_chance >= 100) { return false; }
            return (_rank <= 1);
        }
    }

    private Hat MakeHat {
        get {
            return (_type == null) ? Hat.Random(_rank) : Hat.CreateNew(_type.Value, _rank);
        }
    }

    /// <summary>
    /// A failed roll lowers focoffset by one, but the hat keeps _rank: rank 2 still gives a rank 2
    /// hat, while rank 1 gives nothing.
    /// </summary>
    public void Give() {
        int focoffset = _rank;
        if(!GameDice.Predict(_chance, "Hat Reward")) {
            focoffset--;
        }
        if(focoffset > 0) {
            Hat hat = MakeHat;
            HatManager.Add(hat);
            RewardScreen.Notify(hat);
        }
    }

    public string Description {
        get {
            return "HatReward:" + _type + " rank " + _rank;
        }
    }

}
