/*
 * Resolves the prefab to show for a hat. Hats whose ViewID is between 1 and the list's Count use
 * the serialized list at ViewID - 1. A DEFAULT hat outside that range falls back to a per-class
 * prefab chosen from the viking's class. Anything else, including a DEFAULT hat with no class,
 * returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HatViewCollection : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _hats;
    [SerializeField]
    private GameObject _shooterHat;
    [SerializeField]
    private GameObject _tankHat;
    [SerializeField]
    private GameObject _sneakyHat;
    [SerializeField]
    private GameObject _sniperHat;
    [SerializeField]
    private GameObject _berserkerHat;
    [SerializeField]
    private GameObject _valkyrieHat;

    public GameObject GetHat(Hat hat)
    {
        // Without a class, a DEFAULT hat cannot use the class fallback and yields null.
        return GetHat(hat, null);
    }  

    public GameObject GetHat(Hat hat, IVikingClass vikingClass)
    {
        int id = hat.ViewID-1;
        GameObject obj = null;
        if (id >= 0 && id < _hats.Count)
        {
            obj = _hats[id]; 
        }
        else if (hat.Type == EHatType.DEFAULT && vikingClass != null)
        {
            if (CVikingParty.SneakyVikingClass.Equals(vikingClass))
            {
                obj = _sneakyHat;
            }
            else if (CVikingParty.TankVikingClass.Equals(vikingClass))
            {
                obj = _tankHat;
            }
            else if (CVikingParty.SniperVikingClass.Equals(vikingClass))
            {
                obj = _sniperHat;
            }
            else if (CVikingParty.ShooterVikingClass.Equals(vikingClass))
            {
                obj = _shooterHat;
            }
            else if (CVikingParty.MechanicVikingClass.Equals(vikingClass))
            {
                // The mechanic class maps to the _valkyrieHat prefab.
                obj = _valkyrieHat;
            }
            else if (CVikingParty.BerzerkerVikingClass.Equals(vikingClass))
            {
                obj = _berserkerHat;
            }
        }
        return obj;
    }
}
