/*
 * Grants the ship upgrade at a fixed index of ShipUpgradeFactory.All to the party's ship, saves
 * the party and notifies the reward screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipUpgradeReward : IReward
{
  private uint _upgradeID;

  public ShipUpgradeReward(uint item)
  {
    _upgradeID = item;
  }

  public IShipUpgrade GetUpgrade()
  {
    List<IShipUpgrade> all = ShipUpgradeFactory.All;
    // An out-of-range index yields null; Give then grants nothing and Description reads NULL.
    if (_upgradeID >= 0 && _upgradeID < all.Count)
      return all[(int)_upgradeID];

    return null;
  }

  #region IReward implementation

  public void Give()
  {
    IShipUpgrade upgrade = GetUpgrade();
    if (upgrade != null)
    {
      PartyManager.Party.Ship.Acquire(upgrade);
      PartyManager.RequestSave();

      RewardScreen.Notify(upgrade);
    }
  }

  public string Description { get { List<IShipUpgrade> all = ShipUpgradeFactory.All; return "ShipUpgradeReward:" + (_upgradeID >= 0 && _upgradeID < all.Count ? all[(int)_upgradeID].ToString() : "NULL"); } }

  #endregion
}
