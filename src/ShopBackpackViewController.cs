/*
 * Builds a row of five backpack slot views, keeps them in step with the backpack every frame, and
 * turns drops and taps into sell flows. Start creates the slots from a prefab at evenly spaced
 * positions and gives each one a back-reference, so the slot can call DropAt and OpenMyDetails.
 * Update copies each item or locked state from Backpack.Instance and tells the seller whether any
 * slot is being dragged. A slot's position in m_slots is its backpack index, so the order built in
 * Start must be kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBackpackViewController : MonoBehaviour {
    [SerializeField] GameObject m_itemSlotPrefab = null;
    [SerializeField] Transform m_itemSlotTransform = null;
    [SerializeField] Collider m_sellCollider = null;
    [SerializeField] ShopFigureController _seller = null;
    [SerializeField] OverlapToleranceRandomClipFX _sellSFX = null;

    [SerializeField] Vector2 m_size = Vector2.one;

    /// <summary>
    /// m_slots and m_cols are filled in the same order, so index i in either list is backpack slot
    /// i.
    /// </summary>
    List<BackpackSlot> m_slots = new List<BackpackSlot>();
    List<Collider> m_cols = new List<Collider>();

    void Start() {
        // The count of five is repeated in Update, GetPosition and OnDrawGizmos, and every copy
        // must match the others.
        for (int i = 0; i < 5; i++) {
            GameObject go = (GameObject)Instantiate(m_itemSlotPrefab, GetPosition(i), Quaternion.identity);
            go.transform.parent = m_itemSlotTransform ?? transform;
            go.transform.localScale = Vector3.one;
            var slot = go.GetComponent<BackpackSlot>();
            slot.SetHandler(this);
            m_slots.Add(slot);
            m_cols.Add(slot.Collider);
        }
    }

    public List<Collider> Slots {
        get { return m_cols;}
    }

    void Update() {
        var party = PartyManager.Party;
        var backpack = Backpack.Instance;
        bool isDragging = false;
        for (int i = 0; i < 5; i++) {
            var item = backpack.GetItem(i);
            // A slot at or past OpenSlots shows as locked, whatever GetItem returns for it.
            if (i < backpack.OpenSlots) {
                m_slots[i].SetItem(item);
            } else {
                m_slots[i].SetLock();
            }
            // OR-ing across all slots keeps the seller's help active while any single slot is
            // dragging.
            isDragging |= m_slots[i].IsDragging;
        }
        _seller.SetHelpSellActivity(isDragging);
    }

    /// <summary>
    /// A sale starts only when the slot holds an item and the drop point raycasts onto
    /// m_sellCollider. Every other path calls releaser at once, so the slot can take its item back.
    /// </summary>
    public void DropAt(Vector2 pos, BackpackSlot slot, System.Action releaser) {
        // IndexOf returns -1 for a slot that Start did not create, and that -1 would then be
        // passed to GetItem.
        int id = m_slots.IndexOf(slot);
        var item = Backpack.Instance.GetItem(id);
        if(!item.IsEmpty){
            var cam = Camera.main;
            var ray = cam.ScreenPointToRay(pos);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit) && hit.collider == m_sellCollider) {
                string diagDetail = "ITEM_SELL_DIALOG&" + item.ToString() + "&<" + item.SellPrice;
                var dialog = DialogService.Confirmation(diagDetail, null, null, "ITEM_SELL_DIALOG_CONFIRM", true, "ITEM_SELL_DIALOG_CANCEL", null, _sellSFX);
                // releaser runs only after the dialog completes, so the dragged item stays held
                // while the player decides. id is captured here, so the sale targets the slot that
                // was dropped.
                dialog.OnCompletionWarning = (sell, delay) => {
                    releaser();
                    if (sell) {
                        Backpack.Instance.SellItem(id);
                        Backpack.Instance.Save();
                    }
                };
            }
            else {
                releaser();
            }
        }
        else {
            releaser();
        }
    }

    /// <summary>
    /// A tap on a filled slot opens a sell dialog and a tap on an empty locked slot shows help. A
    /// tap on an empty open slot does nothing.
    /// </summary>
    public void OpenMyDetails(BackpackSlot slot) {
        var party = PartyManager.Party;
        int id = m_slots.IndexOf(slot);
        var item = Backpack.Instance.GetItem(id);
        if (!item.IsEmpty) {
            var dialog = AnyItemDialog.SellItemDialog(item, _sellSFX);
            dialog.OnCompletionWarning = (sell, delay) => {
                if (sell) {
                    Backpack.Instance.SellItem(id);
                    Backpack.Instance.Save();
                }
            };
        }
        else if (id >= Backpack.Instance.OpenSlots) {
            DescriptionPopUps.OpenClosedBackpackSlotHelp();
        }
    }

    /// <summary>
    /// Centres five equal cells across the scaled width. Example: m_size.x 5 with lossyScale.x 1
    /// gives size 5 and slotSize 1, so the first centre is 2 units left and the centres fall at -2,
    /// -1, 0, 1 and 2.
    /// </summary>
    Vector3 GetPosition(int id) {
        float size = m_size.x * transform.lossyScale.x;
        float slotSize = size / 5f;
        Vector3 initial = transform.position + Vector3.left * ((size - slotSize) / 2);
        return initial + Vector3.right * slotSize * id;
    }

    /// <summary>
    /// Draws the scaled m_size rectangle and an X at each slot centre, so the layout can be checked
    /// in the Scene view.
    /// </summary>
    void OnDrawGizmos() {
        float sizeX = m_size.x * transform.lossyScale.x;
        float sizeY = m_size.y * transform.lossyScale.y;
        var pos = transform.position;
        Debug.DrawRay(pos + Vector3.left * sizeX / 2 + Vector3.up * sizeY / 2, Vector3.right * sizeX, Color.red);
        Debug.DrawRay(pos + Vector3.left * sizeX / 2 + Vector3.up * sizeY / 2, Vector3.down * sizeY, Color.red);
        Debug.DrawRay(pos + Vector3.right * sizeX / 2 + Vector3.down * sizeY / 2, Vector3.left * sizeX, Color.red);
        Debug.DrawRay(pos + Vector3.right * sizeX / 2 + Vector3.down * sizeY / 2, Vector3.up * sizeY, Color.red);

        for (int i = 0; i < 5; i++) {
            DebugX(GetPosition(i), transform.lossyScale.magnitude * 0.1f);
        }
    }

    void DebugX(Vector3 pos, float size) {
        Debug.DrawRay(pos + (Vector3.left + Vector3.up) * size / 2, (Vector3.right + Vector3.down) * size, Color.red);
        Debug.DrawRay(pos + (Vector3.right + Vector3.up) * size / 2, (Vector3.left + Vector3.down) * size, Color.red);
    }
}
