/*
 * Keeps the saved hat list in a static HatCollection that members load lazily through CheckData
 * from HATS_LIST_DATA_PATH and that Reload discards. Members that change contents or ownership
 * save the whole list afterwards, and Add, Combine and Set also run achievement checks. The dialog
 * members wrap a HatButton in a prefab and hand it to DialogService, returning its future.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class HatManager
{
    private const string HAT_INFO_PREFAB = "Dialog/Content/HatInfo";
    private const string HAT_RECYCLE_INFO_PREFAB = "Dialog/Content/HatRecycleInfo";

    public const string DATA_PATH = "Hats";
    public const string HATS_LIST_DATA_PATH = "Hats/List.svd";
    /// <summary>
    /// Null until CheckData first runs and again after Reload; GetHat(int) and Save read it without
    /// loading.
    /// </summary>
    private static HatCollection _hats;
    
    public static TwoStageFutureWithPermission<bool> SelectDialog(Hat hat, IVikingData data)
    {
        return Dialog(hat, data, "HAT_SELECT", true);
    }

    public static TwoStageFutureWithPermission<bool> EquipDialog(Hat hat, IVikingData data)
    {
        return Dialog(hat, data, "HAT_EQUIP", true);
    }

    public static System.Collections.Generic.IEnumerable<Hat> All
    {
        get
        {
            CheckData();
            return _hats.All;
        }
    }

    public static TwoStageFutureWithPermission<bool> RecycleDialog(Hat hat, IVikingData data)
    {
        // Built the same way as Dialog, but with the recycle prefab and a fixed HAT_RECYCLE
        // confirm label.
        var dialog = Resources.Load(HAT_RECYCLE_INFO_PREFAB);
        GameObject instance = GameObject.Instantiate(dialog) as GameObject;
        var button = instance.GetComponentInChildren<HatButton>();
        button.SetInitialData(null, data, 1);
        button.SetHat(hat);
        TwoStageFutureWithPermission<bool> future = DialogService.Confirmation(instance, 
            hat.Name, EPopupTitleColor.Purple, "HAT_RECYCLE", true, "HAT_CANCEL_BUTTON");
        return future;
    }

    /// <summary>
    /// SelectDialog and EquipDialog differ only in the okButton label passed here.
    /// </summary>
    public static TwoStageFutureWithPermission<bool> Dialog(Hat hat, IVikingData data, string okButton, bool CanConfirm)
    {
        var dialog = Resources.Load(HAT_INFO_PREFAB);
        GameObject instance = GameObject.Instantiate(dialog) as GameObject;
        var button = instance.GetComponentInChildren<HatButton>();
        button.SetInitialData(null, data, 1);
        button.SetHat(hat);
        TwoStageFutureWithPermission<bool> future = DialogService.Confirmation(instance, 
            hat.Name, EPopupTitleColor.Purple, okButton, CanConfirm, "HAT_CANCEL_BUTTON");
        return future;
    }

    /// <summary>
    /// A single-button variant that uses DialogService.Message, so it returns an IDelayedFuture
    /// instead of a bool future.
    /// </summary>
    public static IDelayedFuture Info(Hat hat, IVikingData data)
    {
        var dialog = Resources.Load(HAT_INFO_PREFAB);
        GameObject instance = GameObject.Instantiate(dialog) as GameObject;
        var button = instance.GetComponentInChildren<HatButton>();
        button.SetInitialData(null, data, 1);
        button.SetHat(hat);
        return DialogService.Message(instance, 
            hat.Name, EPopupTitleColor.Purple, "HAT_INFO_CONFIRM");
        
    }

    public static void CheckData()
    {
        // Loads only once; the cached list is kept until Reload clears it.
        if (_hats != null) return;
        _hats = PersistencyAdapter.Current.LoadOrNew<HatCollection>(HATS_LIST_DATA_PATH);
    }

    public static void CheckUsage()
    {
        CheckData();
		IVikingParty party = PartyManager.Party;
        for (int i = 0; i < _hats.Count; ++i)
        {
            var hat = _hats[i];
            // Clears the GUID of each hat whose GUID the current party does not report as
            // existing; hats with an empty GUID are left alone.
            if (hat.GUID != Guid.Empty && !party.Exists(hat.GUID))
            {
                hat.GUID = Guid.Empty;
            }
        }
    }

    public static void Save()
    {
        PersistencyAdapter.Current.Save(HATS_LIST_DATA_PATH, _hats);
    }

    public static Hat MyHat(IVikingData viking)
    {
        CheckData();
        // An empty viking GUID skips the search, because unworn hats also carry Guid.Empty as
        // Onwner and would match.
        if (viking.GUID != Guid.Empty)
        {
            for (int i = 0; i < _hats.Count; ++i)
            {
                var hat = _hats[i];
                if (hat.Onwner == viking.GUID)
                {
                    return hat;
                }
            }
        }
        // Falls back to the shared Default instance, not a new hat.
        return Hat.Default;
    } 

    public static void Reload()
    {
        _hats = null;
    }

    public static void Add(Hat hat)
    {
        // DEFAULT and NONE are never stored, and a hat already in the list by reference is
        // ignored, so nothing is saved and no achievement runs again for it.
        if (hat.Type == EHatType.DEFAULT || hat.Type == EHatType.NONE) return;
        CheckData();
        if (_hats.Contains(hat)) return;
        _hats.Add(hat);
        Save();
		DataGathering.Achievements.NotifyHatAcquire();
		DataGathering.Achievements.CheckHatAcheivements();
		DataGathering.Achievements.CheckPartyHatAcheivements();
    }

    public static int CombineFuelPrice(Hat h1, Hat h2, Hat h3)
    {
        if (!Hat.CanCombine(h1, h2, h3)) return 0;
        var rank = Mathf.Min(h1.Rank, h2.Rank, h3.Rank);
        // Three rank-1 hats cost 6 and three rank-2 hats cost 9; an invalid set costs 0.
        return (rank + 1) * 3;
    }

    public static Hat Combine(Hat h1, Hat h2, Hat h3)
    {
        if (!Hat.CanCombine(h1, h2, h3)) return null;
        CheckData();
        // The result is added before the sources are removed. Its owner is the first non-empty
        // Onwner among h1, h2 and h3 in that order. If two sources were worn, the later wearer is
        // left with no hat and MyHat returns Default for them.
        var result = Hat.Combination(h1, h2, h3);
        _hats.Add(result);
        Guid firstValid = Guid.Empty;
		if (h1.Onwner != firstValid) firstValid = h1.Onwner;
        else if (h2.Onwner != firstValid) firstValid = h2.Onwner;
        else if (h3.Onwner != firstValid) firstValid = h3.Onwner;
        result.Onwner = firstValid;
        _hats.Remove(h1);
        _hats.Remove(h2);
        _hats.Remove(h3);
        Save();
		DataGathering.Achievements.NotifyHatAcquire();
		DataGathering.Achievements.CheckHatAcheivements();
		DataGathering.Achievements.CheckPartyHatAcheivements();
        return result;
    }
    
    public static void Delete(Hat hat)
    {
        CheckData();
        _hats.Remove(hat);
        Save();
    }

    public static int Recycle(Hat hat)
    {
        CheckData();
        // Read before removal; a hat not in the list returns 0 and grants no fuel. A rank-3 hat
        // grants 7.
        int fuelGained = hat.RecycleFuelValue;
        if (!_hats.Remove(hat))
            return 0;
		PartyManager.Party.Economy.GiveFuel((uint) fuelGained);
		Save();
        return fuelGained;
    }

    public static void Set(Hat hat, IVikingData viking)
    {
        CheckData();

        // Unequips whatever this viking wears first, so afterwards the viking owns at most one
        // hat.
        for (int i = 0; i < _hats.Count; ++i)
        {
            if (_hats[i].Onwner == viking.GUID)
            {
                _hats[i].Onwner = Guid.Empty;
            }
        }
        // A real hat is stored if new and then takes this viking as owner, which takes it from any
        // previous wearer; DEFAULT or NONE leaves the viking unequipped.
        if (hat.Type != EHatType.DEFAULT && hat.Type != EHatType.NONE)
        {
            Add(hat);
            hat.Onwner = viking.GUID;
        }
		DataGathering.Achievements.CheckPartyHatAcheivements();
        Save();
    }

    public static int Count
    {
        get
        {
            CheckData();
			return _hats.Count;
        }
    }

    public static Hat GetHat(int id)
    {
        // Indexes by position in the list, not by hat ID, and needs the list already loaded.
        return _hats[id];
    }
    
    /// <summary>
    /// Uses the same lookup and fallback as MyHat.
    /// </summary>
    public static Hat GetHat(IVikingData viking)
    {
		CheckData();
		if (viking.GUID != Guid.Empty)
		{
			for (int i = 0; i < _hats.Count; ++i)
			{
				var hat = _hats[i];
				if (hat.Onwner == viking.GUID)
				{
					return hat;
				}
			}
		}
        return Hat.Default;
    }

	public static string ListState
	{
		get
		{
			CheckData();
            // Puts one hat's ToString on each tab-indented line inside braces.
            var hats = _hats.Serialization.ToList().ConvertAll<string>(h => h.ToString()).ToArray();
			return "Hats =\n{\n\t" + string.Join("\n\t", hats) + "\n}";   
		}
	}
}
