/*
 * Gives the same XP amount to every viking chosen by the reward type, optionally scaled by the
 * ship's XP bonus, then saves the party.
 */
using System.Collections.Generic;
using UnityEngine;

public class XpReward : IReward
{
  private EXpRewardType _type;
  private uint _value;

  public XpReward(uint value) : this(value, EXpRewardType.PARTY_ON_SHIP)
  {
  }

  public XpReward(uint value, EXpRewardType type)
  {
    _value = value;
    _type = type;
  }

  public static readonly HashSet<IVikingData> _vikingsInPart = new HashSet<IVikingData>();
  public static readonly HashSet<IVikingData> _vikingsInLevel = new HashSet<IVikingData>();

  protected virtual bool CanAcumulateBonus { get { return true; } }

  #region IReward implementation

  public void Give()
  {
    // calculate the percent bonus for ship
    float percent = 0;
    List<IVikingData> targets = Targets;
    if (CanAcumulateBonus)
    {
      IVikingParty party = PartyManager.Party;
      IShip ship = party.Ship;
      percent += ship.XpBonus;
    }
    float mult = 1f + percent;
    // Amount is _value times (1 + ship XpBonus), truncated by the uint cast; e.g. 100 with bonus
    // 0.25 gives 125, and with 0.333 gives 133. Without bonus accumulation the multiplier stays 1.
    uint value = (uint)((float)_value * mult);

    foreach (IVikingData viking in targets)
    {
      viking.GainXP(value, _type, CanAcumulateBonus, false);
    }

    PartyManager.RequestSave();
  }

  #endregion

  /// <summary>
  /// Returns a new list: ALL_VIKINGS takes the whole pool, the other three listed types take the
  /// pool vikings the party has in use, and any other type yields no targets.
  /// </summary>
  public virtual List<IVikingData> Targets
  {
    get
    {
      IVikingParty party = PartyManager.Party;
      List<IVikingData> Targets = new List<IVikingData>();

      switch (_type)
      {
      case EXpRewardType.ALL_VIKINGS:
        Targets.AddRange(party.Pool);
        break;
      case EXpRewardType.VIKINGS_ALREADY_PLAYED_ON_LEVEL:
      case EXpRewardType.VIKINGS_ON_PART:
      case EXpRewardType.PARTY_ON_SHIP:
        foreach (IVikingData viking in party.Pool)
        {
          if (party.IsInUse(viking))
             Targets.Add(viking);
        }
        break;
      }

      return Targets;
    }
  }

  public string XpValue { get { return string.Format("XpValue&<{0}>", _value); } }

  public string Description { get { return string.Format("XpReward:{0},{1}", _value, _type); } }
}
