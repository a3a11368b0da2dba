/*
 * Finds, for a list of level requirements, a different party slot from 0 to 4 whose viking meets
 * each requirement. It does this by a depth-first search that backtracks on failure, then reports
 * the chosen slots and the slots left over. The two small shop classes pair an item or a ship
 * upgrade with a price.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyRequirementsReader
{
    private IVikingParty _party;
    private List<int> _requireds = new List<int>();
    
    /// <summary>
    /// The search runs once, at construction; Valid tells whether every requirement got a slot.
    /// </summary>
    public PartyRequirementsReader(IVikingParty party, List<LevelRequirement> requirements)
    {
        _party = party;
        Valid = Build(party, requirements);
    }
    
    /// <summary>
    /// Slot assigned to requirement id, or -1 when id is outside the stored list.
    /// </summary>
    public int GetRequired(int id)
    {
        return id >= 0 && id < _requireds.Count ? _requireds[id] : -1;
    }
    
    /// <summary>
    /// Returns the id-th slot, counting from 0, that no requirement holds. With _requireds = [0,
    /// 2], id 0 gives 1 and id 1 gives 3. The result is not capped at 4.
    /// </summary>
    public int GetNotRequired(int id)
    {
        int j = 0;
        for( int i = 0; i < id; i++ )
        {
            for(; _requireds.Contains(j); j++) {}
            j++;
        }
        
        for(; _requireds.Contains(j); j++) {}
        return j;
    }
    
	/// <summary>
	/// indexes[k] is the slot tried for requirement k, and idx is the requirement being placed.
	/// Each step either rejects the slot, advancing it and carrying back once it passes 4, or
	/// accepts it and moves to the next requirement at slot 0. Example: two requirements, slot 0
	/// meets both and slot 1 only the second: [0] is accepted, [0,0] clashes, and [0,1] is
	/// accepted.
	/// </summary>
	public bool Build(IVikingParty party, List<LevelRequirement> requirements)
	{
        List<int> indexes = new List<int>();
	    for(int i = 0; i < requirements.Count; i++) {
	        indexes.Add(0);
	    }
        
		// An empty list succeeds at once with no slots. More than five requirements can never all
		// get different slots, so the search then ends with false.
		bool found = requirements.Count == 0;
        int idx = 0;
        
		while (!found && idx >= 0 && idx < requirements.Count && indexes[idx] < 5)
		{
			bool isOk = false;
            // isOk is set when an earlier requirement already holds this slot, so the slot is
            // skipped rather than tested.
            for(int i = 0; i < idx; i++)
            {
                if(indexes[i] == indexes[idx])
				{
					isOk = true;
					break;
				}
            }
            
            if( isOk )
			{
                indexes[idx] ++;
                // Backtrack: once a requirement has tried slots 0 to 4, step back and advance the
                // previous one; idx reaching -1 ends the loop with no match.
                while( idx >= 0 && indexes[idx] >= 5 )
                {
                    idx --;
                    if( idx >= 0 )
                    {
                        indexes[idx] ++;
                    }
                }
            }
			else
            {
                IVikingData var = party.GetVikingData ( indexes[idx] );
                if(requirements[idx].Valid(var))
                {
                    if (idx + 1 < requirements.Count)
                    {
                        idx ++;
                        indexes[idx] = 0;
                    }
                    else
                    {
                        found = true;
                    }
				}
				else
				{
                    // desactivarlo, chequear next;
                    indexes[idx] ++;
                    while( idx >= 0 && indexes[idx] >= 5 )
                    {
                        idx --;
                        if( idx >= 0 )
                        {
                            indexes[idx] ++;
                        }
                    }
				}
            }
        }
        
        // Stored whether or not a match was found; only the returned flag says which.
        _requireds = indexes;
        return found;
    }
    
    public bool Valid { get; private set; }
}

/// <summary>
/// Pairs a shop item with its price; both are fixed at construction.
/// </summary>
public class ItemShopDetails
{
    public ItemShopDetails(IItem item, uint price)
    {
        Item = item;
        Price = price;
    }
    
    public IItem Item { get; private set; }
    public uint Price { get; private set; }
}

/// <summary>
/// Pairs a ship upgrade with its price; both are fixed at construction.
/// </summary>
public class UpgradeShopDetails
{
    public UpgradeShopDetails(IShipUpgrade upgrade, uint price)
    {
        Upgrade = upgrade;
        Price = price;
    }
    
    public IShipUpgrade Upgrade { get; private set; }
    public uint Price { get; private set; }
}
