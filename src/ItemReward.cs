/*
 * Gives the player the item at a fixed index of ItemFactory.AllItems, storing it in the backpack,
 * saving it and notifying the reward screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemReward : IReward
{
  private uint _itemID;

  public ItemReward(uint item)
  {
    _itemID = item;
  }

  public IItem GetItem()
  {
    List<IItem> allItems = ItemFactory.AllItems;
    // An index outside the list yields ItemFactory.Empty, which Give treats as nothing to grant.
    if (_itemID >= 0 && _itemID < allItems.Count)
      return allItems[(int)_itemID];

    return ItemFactory.Empty;
  }

  #region IReward implementation

  public void Give()
  {
    IItem item = GetItem();
    if (item != null && item != ItemFactory.Empty)
    {
      Backpack.Instance.GiveItem(item);
      Backpack.Instance.RequestSave();

      RewardScreen.Notify(item);
    }
  }

  public string Description { get { List<IItem> allItems = ItemFactory.AllItems; return "ItemReward:" + (_itemID >= 0 && _itemID < allItems.Count ? allItems[(int)_itemID].ToString() : "NULL"); } }

  #endregion
}
