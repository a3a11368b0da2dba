using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class Backpack : IBackPack {
	bool _stub;
	static Backpack _instance;

	Backpack(bool stub = false) {
		_stub = stub;
		for (int i = 0; i < _slots.Length; i++) {
			_slots[i] = new ItemSlot();		
		}
		Load ();
	}

	CEventSlot _onItemExchangedForGold = new CEventSlot();

	public class ItemSlot {
		public ItemSlot() {
			Item = ItemFactory.Empty;
        }

		public ItemSlot(IItem item) {
			Item = item;
		}
		
		public IItem Item {
			get;
			set;
        }
	}

	ItemSlot[] _slots = new ItemSlot[5]; //5 is max

	CEventSlot<int, IItem> _onSlotChange = new CEventSlot<int, IItem>();

	static string K_BACKPACK_FILE_PATH = "Backpack.svd";

	/// <summary>
	/// Gets the instance, should be doable with other scripts
	/// </summary>
	/// <value>The instance.</value>
	public static IBackPack Instance
	{
		get {
			if (_instance == null) {
				_instance = new Backpack(false);
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Resetts the stub.
	/// </summary>
	public static void ResetStub() {
		_instance = new Backpack(true);
	}

	/// <summary>
	/// Resetts the default stub.
	/// </summary>
	public static void ResetDefaultStub() {
		_instance = new Backpack(false);
	}

	/// <summary>
	/// Gets a value indicating whether this instance is a stub.
	/// </summary>
	/// <value><c>true</c> if this instance is stub; otherwise, <c>false</c>.</value>
	public static bool IsStub {
		get {
			return ((Backpack)Instance)._stub;
		}
	}
	
	public IEventRegister<int, IItem> OnSlotChange {
		get {
			return _onSlotChange;
		}
	}

	public void ClearProgress() {
		PersistencyAdapter.Current.Delete(K_BACKPACK_FILE_PATH);

		for (int i = 0; i < _slots.Length; i++) {
			var empty = ItemFactory.Empty;
			_slots[i].Item = empty;
			_onSlotChange.Trigger(i, empty);
		}
	}
	
	public void RequestSave() {
		Save ();
	}

	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save() {
		if (_stub) {
			return;
		}
		var itemsList = ItemFactory.AllItems;
		var keyStore = new List<int>();
		for (int i = 0; i < _slots.Length; i++) {
			keyStore.Add(itemsList.IndexOf(_slots[i].Item));
		}
        PersistencyAdapter.Current.Save(K_BACKPACK_FILE_PATH, keyStore);
	}
	
	/// <summary>
	/// Load this instance.
	/// </summary>
	public void Load() {
		if (_stub)
			return;
		var ItemsList = ItemFactory.AllItems;

		var keyStore = PersistencyAdapter.Current.Load<List<int>>(K_BACKPACK_FILE_PATH);

		if (keyStore == null) {
			return;
		}

		for (int i = 0; i < keyStore.Count && i < _slots.Length; i++) {

			var index = keyStore[i];
			var item = index >= 0 && index < ItemsList.Count ? ItemsList[index] : ItemFactory.Empty;
			_slots[i].Item = item;
			_onSlotChange.Trigger (i, item);						
		}
	}

	public bool Contains(IItem item) {
		for (int i = 0; i < _slots.Length; i++) {
			if(_slots[i].Item == item) {
				return true;
			}
		}
		return false;
	}

	public static int Locks {
		get {
			int locks = 0;
			if(!PartyManager.Party.Ship.Contains(ShipUpgradeFactory.MorePockets)) {
				locks++;
			}
			if(!PartyManager.Party.Ship.Contains(ShipUpgradeFactory.EvenMorePockets)) {
				locks++;	
			}
			return locks;
		}
	}
	public int OpenSlots {
		get {
			return _slots.Length - Locks;
		}
	}

	/// <summary>
	/// Gets the count.
	/// </summary>
	/// <value>The count.</value>
	public int Count
	{
		get {
			return _slots.Where (slot => !slot.Item.IsEmpty).Count ();
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is full.
	/// </summary>
	/// <value><c>true</c> if this instance is full; otherwise, <c>false</c>.</value>
	public bool IsFull
	{
		get {
			return Count == OpenSlots;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is empty, loosely
	/// </summary>
	/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
	public bool IsEmpty
	{
		get {
			for (int i = 0; i < _slots.Length; i++)
			{
				ItemSlot slot = _slots[i];
				if(!slot.Item.IsEmpty) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Steal one random item if there are any items available
	/// </summary>
	public bool Steal() {
		// random "a"
		//pega sempre um item da lista de items e atribui como vazio
		// trigga o onSlotChange(a, EmptyItem)
		var nonEmptyIndexes = new List<int>();
		for (int i = 0; i < _slots.Length; i++)
		{
			if(!_slots[i].Item.IsEmpty) {
				nonEmptyIndexes.Add(i);
			}
		}
		if(nonEmptyIndexes.Count == 0) {
			return false;
		}
		int index = UnityEngine.Random.Range(0, nonEmptyIndexes.Count);
		int stolen = nonEmptyIndexes[index];
		var empty = ItemFactory.Empty;
		_slots[stolen].Item = empty;
		_onSlotChange.Trigger(stolen, empty);
		return true;  
	}

	/// <summary>
	/// Gives the item.
	/// </summary>
	/// <param name="item">Item.</param>
	public bool GiveItem(IItem item) {
		if(!IsFull) {
			for(int slotIndex = 0; slotIndex < OpenSlots ; slotIndex++) {
				if(_slots[slotIndex].Item.IsEmpty) {
					_slots[slotIndex].Item = item;
					_onSlotChange.Trigger(slotIndex, item);
					return true;
				}
			}
		} 
		PartyManager.Party.Economy.GiveGold(200u);
		_onItemExchangedForGold.Trigger();
		return false;
	}
	
	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="slot">Slot.</param>
	public IItem GetItem(int slot) {
		if(slot >= 0 && slot < _slots.Length && _slots[slot] != null) {
			return _slots[slot].Item;
		} else {
			return ItemFactory.Empty;
		}
	}
	
	/// <summary>
	/// Sells the item.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SellItem(int id) {
		var item = GetItem(id);
		PartyManager.Party.Economy.GiveGold(item.SellPrice);
		DeleteItem(id);
	}
	
	public void DeleteItem(int id) {
		var empty = ItemFactory.Empty;
		if(_slots[id].Item == empty) {
			return;
		}
		_slots[id].Item = empty;
		_onSlotChange.Trigger(id, empty);
	}

	public ICaster GetItemCaster(int slot, ILogicBoard board)
	{
		return new CBackpackItemCasterAdapter (this, slot, board);
	}

	public bool UseItem (int slot, ILogicBoard board, PiecePosition [] positions)
	{
		var item = _slots [slot].Item;
		var success = item.Use (board, positions); 
		
		if (success) {
            var clip = Resources.Load<AudioClip>("Audio/SFX/Items/" + item.ToString());
            if(clip != null) {
                Guaranteed<AudioManager>.Instance.PlayOnce(clip, 0.15f);
            }
            DeleteItem(slot);
		}
		return success;
	}

	public IEventRegister OnItemExchangedForGold {
		get {
			return _onItemExchangedForGold;
		}
	}

	public override string ToString() {
		return string.Format("[Backpack: OpenSlots={1}, Count={2}, IsFull={3}, IsEmpty={4}, Items:[{5}]]",
            OnSlotChange,
            OpenSlots,
            Count,
            IsFull,
            IsEmpty,
            string.Join(", ", _slots.ToList().ConvertAll(s => s.Item.ToString()).ToArray()));
	}
}


public class CBackpackItemCasterAdapter : ICaster
{
    ILogicBoard m_board;
    IBackPack Backpack { get; set; }
    int ItemPosition { get; set; }

    public CBackpackItemCasterAdapter (IBackPack backpack, int pos, ILogicBoard board)
    {
        Backpack = backpack;
        m_board = board;
        ItemPosition = pos;
    }


    public List<PiecePosition> ValidPositions { 
        get { 
            return Backpack.GetItem (ItemPosition).ValidPositions (m_board); 
        } 
    }

    public List<PiecePosition> SecondValidPositions { 
        get { 
            return Backpack.GetItem (ItemPosition).SecondValidPositions (m_board); 
        } 
    }

    public PiecePosition Position {
        get {
            return PiecePosition.Null;
        }
    }

    public void RemoveFocus ()
    {
        Backpack.GetItem (ItemPosition).RemoveFocus();
    }

    public string SkillName {
        get {
            return Backpack.GetItem(ItemPosition).ToString();
        }
    }

    public bool Use (params PiecePosition[] positions)
    {
		Debug.Log("Use item " + ItemPosition + " " + Backpack.GetItem(ItemPosition) + " " + string.Join(",", positions.Select(pos=>pos.ToString()).ToArray()));
        return Backpack.UseItem(ItemPosition, m_board, positions);
    }
}
