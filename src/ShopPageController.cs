/*
 * Builds a paged shop grid for a fixed menu of item offers, with its own paging, slot pooling and
 * purchase handling. Start sets the first page. The Page setter clamps the value, updates the
 * arrow animators and rebuilds the slots, while NextPage and PreviousPage just step it. Slots are
 * created on demand from a prefab, wired to DropAt and TryBuy, and reused across pages. A purchase
 * is attempted only when the party has at least the item's price in gold and the backpack is not
 * full. It gives the item and saves the backpack when the economy accepts the payment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopPageController : MonoBehaviour
{
    [SerializeField] GameObject m_itemSlotPrefab;
    [SerializeField] Transform m_itemSlotTransform;
    [SerializeField] ShopBackpackViewController m_backpack;

    [SerializeField] Animator m_leftButton;
    [SerializeField] Animator m_rightButton;
    [SerializeField] int m_collunms;
    [SerializeField] int m_rows;
    
    /// <summary>
    /// The offer list the grid pages through. Its 30 entries set the page count.
    /// </summary>
    List<ItemShopDetails> m_menu = new List<ItemShopDetails>
    {
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 1),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 0),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 1),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 2),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 3),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 5),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 2),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 7),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 4),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 1),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 2),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 3),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 5),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 2),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 7),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 4),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 1),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 2),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 3),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 5),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 2),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 7),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 4),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 1),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 2),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 3),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 5),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 2),
        new ItemShopDetails(ItemFactory.MajorLifePotion, 7),
        new ItemShopDetails(ItemFactory.MajorEnergyPotion, 4),
    };

    [SerializeField] Vector2 m_size = Vector2.one;
    List<GameObject> m_slots = new List<GameObject>();
    /// <summary>
    /// Starts at -1 so the first assignment from Start counts as a change and builds page 0.
    /// </summary>
    int m_page = -1;
    int ItensByPage { get { return m_collunms * m_rows; } }

    int Page
    {
        get
        {
            return m_page;
        }
        set
        {
            // The highest page is (Count - 1) / ItensByPage. For example, 30 offers at 3 columns
            // and 2 rows gives 29 / 6 = 4, so pages 0 to 4.
            value = Mathf.Clamp(value, 0, (m_menu.Count - 1) / ItensByPage);
            // Equal values return early, so stepping past either end neither redraws nor changes
            // the arrows.
            if (value != m_page)
            {
                m_page = value;

                m_leftButton.SetBool("IsActive", value > 0);
                m_rightButton.SetBool("IsActive", value < (m_menu.Count - 1) / ItensByPage);

                UpdatePageItens();
            }
        }
    }

    void Start ()
    {
        Page = 0;
    }

    public void TryBuy(ItemShopDetails info)
    {
        // The dialog content is a fresh instance of a prefab loaded from Resources, filled with
        // the offer before the dialog opens.
        UnityEngine.Object prefab = Resources.Load("Dialog/Content/BuyItem");
        GameObject content = (GameObject) GameObject.Instantiate(prefab);
        BuyItemDialog buyItemDialog = content.GetComponent<BuyItemDialog>();
        buyItemDialog.SetSaleInfo(info);
        
        string title = info.Item.ToString();

        var party = PartyManager.Party;
        bool haveGold = party.Economy.Gold >= info.Price;
        bool backpackIsFull = Backpack.Instance.IsFull;

        // Gold and space are checked up front, and only then does the dialog get a handler that
        // can buy.
        if (haveGold && !backpackIsFull)
        {
            TwoStageFutureWithPermission<bool> future = DialogService.Confirmation(content, title, null, "ITEM_BUY_DIALOG_CONFIRM", "ITEM_BUY_DIALOG_CANCEL");
            future.OnCompletionWarning = (bool buy, float delay) =>
            {
                if (buy)
                {
                    // The economy can still refuse the payment, in which case the backpack is left
                    // untouched.
                    ITransactionResult transaction = party.Economy.Make(new GoldTransaction(info.Price));
                    if (transaction.Successful)
                    {
                        Backpack.Instance.GiveItem(info.Item);
                        Backpack.Instance.Save();
                    }
                }
            };
        }
        else
        {
            // Without enough gold, or with a full backpack, the same dialog opens through the
            // overload taking false. It has no completion handler, so nothing is bought.
            TwoStageFutureWithPermission<bool> future = DialogService.Confirmation(
                content, 
                title, 
                null, 
                "ITEM_BUY_DIALOG_CONFIRM", 
                false, 
                "ITEM_BUY_DIALOG_CANCEL");
        }
    }

    void DropAt (Vector2 pos, ItemShopSlot itemShopSlot, Action releaser)
    {
        ItemShopDetails info = itemShopSlot.Info;

        IVikingParty party = PartyManager.Party;
        bool haveGold = party.Economy.Gold >= info.Price;
        bool backpackIsFull = Backpack.Instance.IsFull;

        // The same gold and space checks as in TryBuy run first. A drop that cannot pay makes no
        // raycast.
        if (haveGold && !backpackIsFull)
        {
            Camera camera = Camera.main;
            Ray ray = camera.ScreenPointToRay(pos);
            RaycastHit hitInfo;

            if (Physics.Raycast(ray, out hitInfo))
            {
                // Only a hit on one of the backpack's slot colliders makes a purchase.
                if (m_backpack.Slots.IndexOf(hitInfo.collider) != -1)
                {
                    // try purchase
                    ITransactionResult transaction = party.Economy.Make(new GoldTransaction(info.Price));
                    if (transaction.Successful)
                    {
                        Backpack.Instance.GiveItem(info.Item);
                        Backpack.Instance.Save();
                    }
                }
            }
        }
        // Reached on every path, so the slot is released once per drop.
        releaser();
    }

    GameObject GetItem(int i)
    {
        if (i >= m_slots.Count)
        {
            for (int j = m_slots.Count; j <= i; j++)
            {
                int x = j % m_collunms;
                int y = j / m_collunms;
                GameObject go = (GameObject) GameObject.Instantiate(m_itemSlotPrefab, GetPosition(x, y), Quaternion.identity);
                // Parents under m_itemSlotTransform, falling back to this transform through ??.
                // Positions still come from this transform's area.
                go.transform.parent = m_itemSlotTransform ?? transform;
                m_slots.Add(go);

                ItemShopSlot itemShopSlot = go.GetComponent<ItemShopSlot>();
                // Handlers are bound once at creation, and the slot keeps them when it later shows
                // other offers.
                itemShopSlot.SetHandlers(DropAt, TryBuy);
            }
        }

        return m_slots[i];
    }

    void UpdatePageItens()
    {
        int initialItem = Page * ItensByPage;
        int itemOutOfLimit = initialItem + ItensByPage;
        int endItem = Mathf.Min(itemOutOfLimit, m_menu.Count);

        // Trims slots past the page's last offer, working from the end. For example, with 4
        // columns and 2 rows, page 3 covers offers 24 to 29, so i runs from 31 down to 30 and
        // slots 7 and 6 are removed.
        for (int i = initialItem + m_slots.Count - 1; i >= endItem; i--)
        {
            GameObject go = m_slots[i - initialItem];
            GameObject.Destroy(go);
            m_slots.RemoveAt(i - initialItem);
        }

        // Fills each slot with its offer by page-relative index.
        for (int i = initialItem; i < endItem; i++)
        {
            GameObject go = GetItem(i - initialItem);
            ItemShopSlot itemShopSlot = go.GetComponent<ItemShopSlot>();

            itemShopSlot.SetInfo(m_menu[i]);
        }
    }

    public void NextPage ()
    {
        Page++;
    }

    public void PreviousPage ()
    {
        Page--;
    }

    Vector3 GetPosition(int x, int y)
    {
        float width = m_size.x * transform.lossyScale.x;
        float height = m_size.y * transform.lossyScale.y;

        float itemWidth = width / m_collunms;
        float itemHeight = height / m_rows;

        // Centre of the top-left cell. For example, a 2 by 2 area at scale 1 with 2 columns and 2
        // rows gives 1 by 1 cells and an offset of (-0.5, 0.5).
        Vector3 offset = transform.position + Vector3.left * ((width - itemWidth) / 2) + Vector3.up * ((height - itemHeight) / 2);

        // Steps right by column and down by row. In that example, cell (1, 1) lands at (0.5, -0.5)
        // from this transform.
        return offset + Vector3.right * itemWidth * x + Vector3.down * itemHeight * y;
    }

    void OnDrawGizmos ()
    {
        float width = m_size.x * transform.lossyScale.x;
        float height = m_size.y * transform.lossyScale.y;
        Vector3 pos = transform.position;

        // Two rays from the top-left corner and two from the bottom-right corner outline the area.
        Debug.DrawRay(pos + Vector3.left * width / 2 + Vector3.up * height / 2, Vector3.right * width, Color.red);
        Debug.DrawRay(pos + Vector3.left * width / 2 + Vector3.up * height / 2, Vector3.down * height, Color.red);
        Debug.DrawRay(pos + Vector3.right * width / 2 + Vector3.down * height / 2, Vector3.left * width, Color.red);
        Debug.DrawRay(pos + Vector3.right * width / 2 + Vector3.down * height / 2, Vector3.up * height, Color.red);

        // Draws an X at each cell centre.
        for (int i = 0; i < m_collunms; i++)
        {
            for (int j = 0; j < m_rows; j++)
            {
                DebugX(GetPosition(i, j), transform.lossyScale.magnitude * .1f);
            }
        }
    }

    void DebugX(Vector3 pos, float size)
    {
        Debug.DrawRay(pos + (Vector3.left + Vector3.up) * size / 2, (Vector3.right + Vector3.down) * size, Color.red);
        Debug.DrawRay(pos + (Vector3.right + Vector3.up) * size / 2, (Vector3.left + Vector3.down) * size, Color.red);
    }
}
