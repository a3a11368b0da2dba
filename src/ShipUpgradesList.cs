/*
 * Pages through the party ship's upgrade list, which Awake loads before opening the first page.
 * Each slot's ShipUpgradeInfoShower receives the upgrade at its index, and slots need no one-time
 * setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipUpgradesList : PageableItemList
{
    List<IShipUpgrade> _upgrades;

    public override int ItemsCount { get { return _upgrades.Count; } }

    void Awake()
    {
        IVikingParty party = PartyManager.Party;
        Reset(party.Ship.Upgrades);
    }

    public void Reset(List<IShipUpgrade> list)
    {
        _upgrades = list;
        ForcePage(0);
    }

    protected override void SetItem(GameObject go, int id)
    {
        ShipUpgradeInfoShower shower = go.GetComponent<ShipUpgradeInfoShower>();
        shower.SetInfo(_upgrades[id]);

        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
    }

    protected override void InitItem(GameObject go, int id)
    {
    }
}
