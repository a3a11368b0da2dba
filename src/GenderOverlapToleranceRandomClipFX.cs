/*
 * Picks one sound effect per viking from a serialized list. It maps the viking's hair type to an
 * index, with a separate mapping for the tank class, and wraps that index by the list length.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenderOverlapToleranceRandomClipFX : MonoBehaviour
{
    [SerializeField] List<OverlapToleranceRandomClipFX> _sfxs;

    int TankGenderID(int type)
    {
        return type == 2 ? 4 : GenderID(type);
    }

    int GenderID(int type)
    {
        // Traced for types 0 to 5: types 0 and 2 give 0, 1 gives 1, 4 gives 2, and 3 and 5 give 3.
        // Tanks map type 2 to 4 instead.
        return type%2 + ((type/3)%2)*2;
    }

    int GetID(IVikingData data)
    {
        if (data.GetVikingClass().Equals(CVikingParty.TankVikingClass))
        {
            return TankGenderID(data.Colors.HairType);
        }

        return GenderID(data.Colors.HairType);
    }

    OverlapToleranceRandomClipFX GetSFX(int id)
    {
        if (_sfxs.Count == 0)
        {
            return null;
        }

        // The index wraps by the list size; with four sounds, index 4 selects entry 0. An empty
        // list returns null.
        return _sfxs[id%_sfxs.Count];
    }

    public OverlapToleranceRandomClipFX GetSFX(IVikingData data)
    {
        return GetSFX(GetID(data));
    }
}
