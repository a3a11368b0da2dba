/*
 * Builds a party from a fixed list of viking classes instead of saved data, and can first fill
 * gold, fuel and ship upgrades. ConstructParty starts from an empty party, resets the Backpack
 * stub, then walks the class list and draws a random viking for each recognised class. Each drawn
 * viking goes into the pool and is then assigned.
 */
using System;
using System.Collections.Generic;

public class CStubPartyFactory : IVikingPartyFactory
{
    List<IVikingClass> _classes;
    bool _cheated;
    
    public CStubPartyFactory(params IVikingClass[] classes) : this(false, classes)  {
    }

    public CStubPartyFactory(bool cheated, params IVikingClass[] classes) {
        _cheated = cheated;
       _classes = new List<IVikingClass>(classes);
    }

    public IVikingParty ConstructParty()
    {
        IVikingParty partyToBuild = CVikingParty.Construct(string.Empty);

        Backpack.ResetStub();

        // In cheated mode, gold and fuel are raised by their maximums and three ship upgrades are
        // acquired before any viking is added.
        if (_cheated)
        {
            IEconomy economy = partyToBuild.Economy;
            // add some gold
            economy.GiveGold((uint)economy.MaxGold);

            // add some gas
            economy.GiveFuel((uint)economy.MaxFuel);

            // add some ship upgrades
            partyToBuild.Ship.Acquire(ShipUpgradeFactory.BunkBed);
            partyToBuild.Ship.Acquire(ShipUpgradeFactory.Sidecar);
            partyToBuild.Ship.Acquire(ShipUpgradeFactory.WiderDeck);
        }

        // going throw our classes
        int i = 1;
        for (int ii = 0; ii < _classes.Count; ii++)
        {
            IVikingClass cls = _classes[ii];
            // create a random viking of that class
            IVikingData seed = null;
            // Each known class maps to one random source, and the mechanic class draws from
            // RandomValkyrie; a class matching none leaves seed null and is skipped.
            if (cls.Equals(CVikingParty.ShooterVikingClass))
                seed = CStore.RandomShooter;
            else if (cls.Equals(CVikingParty.SneakyVikingClass))
                seed = CStore.RandomSneaky;
            else if (cls.Equals(CVikingParty.TankVikingClass))
                seed = CStore.RandomTank;
            else if (cls.Equals(CVikingParty.SniperVikingClass))
                seed = CStore.RandomSniper;
            else if (cls.Equals(CVikingParty.MechanicVikingClass))
                seed = CStore.RandomValkyrie;
            else if (cls.Equals(CVikingParty.BerzerkerVikingClass))
                seed = CStore.RandomBerzerker;
            // adding the viking to the party
            if (seed != null)
            {
                partyToBuild.AddVikingToPool(seed);
                // ii is the position in the class list, while i counts only the vikings actually
                // added, starting at 1; classes [Shooter, unknown, Tank] give SetViking(0,1) then
                // SetViking(2,2).
                partyToBuild.SetViking(ii, i++);
            }
        }
        return partyToBuild;
    }
}
