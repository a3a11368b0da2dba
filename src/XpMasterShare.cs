/*
 * XP reward that never adds the ship's bonus and skips the listed vikings; targets follow the
 * reward type, which defaults to PARTY_ON_SHIP.
 */
using System.Collections.Generic;

public class XpMasterShare : XpReward
{
  private IVikingData[] _toIgnore;
  private EXpRewardType _type;
  private uint _value;

  public XpMasterShare(uint value, params IVikingData[] ignoreds) : this(value, EXpRewardType.PARTY_ON_SHIP, ignoreds)
  {
  }

  public XpMasterShare(uint value, EXpRewardType type, params IVikingData[] ignoreds) : base(value, type)
  {
    _toIgnore = ignoreds;
  }

  protected override bool CanAcumulateBonus { get { return false; } }

  public override List<IVikingData> Targets
  {
    get
    {
      // Base Targets builds a new list on each call, so removing ignored vikings leaves the party
      // pool untouched; each ignored entry removes at most one match.
      List<IVikingData> targets = base.Targets;
      for (int i = 0; i < _toIgnore.Length; i++)
      {
        targets.Remove(_toIgnore[i]);
      }
      return targets;
    }
  }
}
