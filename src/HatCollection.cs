/*
 * Holds the player's hats in one ordered list with add, remove and positional lookup, and exposes
 * that list as an array for saving and loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;


[Serializable]
public class HatCollection
{
    private List<Hat> _hats = new List<Hat>();
    
    public HatCollection()
    {
    }

    public Hat this[int id]
    {
        get
        {
            // The index is the position in the list, not the hat's ID.
            return _hats[id];
        }
    }
    
    public int Count
    {
        get
        {
            return _hats.Count;
        }
    }

    public void Add(Hat hat)
    {
        _hats.Add(hat);
    }

    public bool Contains(Hat hat)
    {
        // Hat does not override Equals, so matching is by reference.
        return _hats.Contains(hat);
    }

    public bool Remove(Hat hat)
    {
        return _hats.Remove(hat);
    }

    public Hat[] Serialization
    {
        get
        {
            return _hats.ToArray();
        }
        set
        {
            _hats = value.ToList();
        }
    }

    public IEnumerable<Hat> All
    {
        get
        {
            return _hats;
        }
    }
}
