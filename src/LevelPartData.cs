/*
 * Serializable description of one level part: its Index within the level, per-lane block flags,
 * balance patterns, piece caps, an optional custom layout, part events and scenario settings.
 * Layout combines these into a LevelPartLayout on first access and caches it. The static realY and
 * virtualY convert a lane coordinate between the count of playable lanes and the position in the
 * full flag list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelPartData : ILevelPart
{
    [SerializeField]
    private int _index;
    [SerializeField]
    private List<bool> _laneBlocks = new List<bool>();
    [SerializeField]
    private List<BalanceLayoutPattern> _balances = new List<BalanceLayoutPattern>();
    [SerializeField]
    private List<PieceCapData> _caps = new List<PieceCapData>();
    [SerializeField]
    private CustomLayoutInstance _layout;
    [SerializeField]
    private NewPartEvents _newEvents;
    [SerializeField]
    private GameScenarioDefinition _scenario;
    [SerializeField]
    private List<ScenarioFlagWeight> _chances = new List<ScenarioFlagWeight>();

    /// <summary>
    /// Built on first access to Layout and then reused; LevelPartLayout keeps references to the
    /// lists passed to it.
    /// </summary>
    private ILevelLayout _cachedLayout;

    public LevelPartData()
    {
    }

    public GameScenarioDefinition Scenario
    {
        get
        {
            return _scenario;
        }
    }

    public IChancesCollection ScenarioFlags
    {
        get
        {
            return new FlagChances(_chances);
        }
    }

    public ILevelLayout Layout
    {
        get
        {
            if (_cachedLayout == null)
            {
                _cachedLayout = new LevelPartLayout(_balances, _caps, _layout, _laneBlocks);
            }
            return _cachedLayout;
        }
    }

    public int Index
    {
        get
        {
            return _index;
        }
    }

    /// <summary>
    /// Maps a playable-lane y to a full lane index by stepping past blocked lanes up to it.
    /// Example: blocks [true,false,true,false] and y=1. At i=0 the lane is blocked, so y becomes 2;
    /// i=1 is free; at i=2 the lane is blocked, so y becomes 3; at i=3 the test 3&lt;=3 stops the
    /// loop. The result is 3, the second free lane.
    /// </summary>
    public static int realY(int y, List<bool> blocks)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i])
            {
                y++;
            }
            if (y <= i)
            {
                break;
            }
        }
        return y;
    }

    /// <summary>
    /// Goes the other way by counting free lanes below y. With the blocks above and y=3, lanes 2
    /// and 0 are blocked and lane 1 is free, so the result is 1. A y outside the list returns 0,
    /// and a blocked y returns 4.
    /// </summary>
    public static int virtualY(int y, List<bool> blocks)
    {
        int rv = 0;
        if (y >= 0 && y < blocks.Count)
        {
            bool isBlocked = blocks[y];
            if (!isBlocked)
            {
                for (int i = y - 1; i >= 0; i--)
                {
                    if (!blocks[i])
                    {
                        rv++;
                    }
                }
            }
            else
            {
                rv = 4;
            }
        }
        return rv;
    }

    public int realY(int y)
    {
        return LevelPartData.realY(y, _laneBlocks);
    }

    public int virtualY(int y)
    {
        return LevelPartData.virtualY(y, _laneBlocks);
    }

    /// <summary>
    /// Subtracts the number of set block flags from 5; two set flags give 3.
    /// </summary>
    public int Lanes
    {
        get
        {
            int blocks = 0;
            for (int i = 0; i < _laneBlocks.Count; i++)
            {
                if (_laneBlocks[i])
                {
                    blocks++;
                }
            }
            return 5 - blocks;
        }
    }

    /// <summary>
    /// The serialized part events double as the collection that Level activates and deactivates
    /// when the stage changes.
    /// </summary>
    public IGameEventsCollection Events
    {
        get
        {
            return _newEvents;
        }
    }
}
