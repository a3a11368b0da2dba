/*
 * Party ship with acquirable, removable upgrades and an XP bonus.
 */
using System.Collections.Generic;

public interface IShip
{
    List<IShipUpgrade> Upgrades { get; }

    bool Contains(IShipUpgrade upgrade);
    void Acquire(IShipUpgrade upgrade);
    bool Remove(IShipUpgrade upgrade);

    float XpBonus { get; }
}
