/*
 * Maps a Valhalla rank to its level balance. Ranks covered by the hand-set initial list use those
 * entries, and later ranks come from the progressive generator. A shared instance is loaded from
 * Resources on demand.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Valhalla por rank
/// </summary>
public class ValhallaBalance : ScriptableObject, IValhallaBalance
{
    public const string K_DEFAULT_PATH = "GlobalData/ValhallaBalance";

    [SerializeField]
    ValhallaProgressiveLevelBalance _progressiveBalance;
    [SerializeField]
    List<ValhallaLevelBalance> _initialLevels = new List<ValhallaLevelBalance>();

    private static IValhallaBalance _default;

    IValhallaLevelBalance ProgressiveBalance(int progression)
    {
        return _progressiveBalance.GetBalance(progression);
    }

    public static IValhallaBalance StartDefaultBalanceReader()
    {
        ValhallaBalance valhalla = Resources.Load<ValhallaBalance>(K_DEFAULT_PATH);
        if(valhalla != null)
        {
            return valhalla;
        }
        else
        {
            return null;
        }
    }

    public static IValhallaBalance Default
    {
        get
        {
            // A failed load leaves _default null, so each access retries until the asset exists.
            if (_default == null)
            {
                _default = StartDefaultBalanceReader();
            }
            return _default;
        }
    }

    public IValhallaLevelBalance GetBalance(int rank)
    {
        // Ranks start at 1, so rank 1 reads index 0, and rank must be at least 1. With 3 initial
        // levels, rank 5 becomes 4 and asks the generator for iteration 1.
        rank--;

        if (rank < _initialLevels.Count)
        {
            return _initialLevels[rank];
        }
        else
        {
            return ProgressiveBalance(rank - _initialLevels.Count);
        }
    }
}
