/// <summary>
/// An item slot container that tracks open and used slots and stores, uses, sells, deletes or
/// steals items. It persists through Save, Load and RequestSave and raises events when a slot
/// changes or an item is exchanged for gold. UseItem and GetItemCaster take a slot index and the
/// board the item acts on.
/// </summary>
public interface IBackPack {
    int OpenSlots { get; }
    int Count { get; }
    bool IsEmpty { get; }
    bool IsFull { get; }

    bool Contains(IItem item);

    bool UseItem(int itemPosition, ILogicBoard m_board, PiecePosition[] positions);
    bool GiveItem(IItem item);
    IItem GetItem(int slot);
    ICaster GetItemCaster(int slot, ILogicBoard board);

    void ClearProgress();
    void SellItem(int id);
    void DeleteItem(int id);
    bool Steal();

    void Save();
    void Load();
    void RequestSave();

    IEventRegister OnItemExchangedForGold { get; }
    IEventRegister<int, IItem> OnSlotChange { get; }
}
