/*
 * Base for shop slots: on Start it hooks the child DragMagnet's drop callback to the abstract
 * OnMagnetDrop. SetPrice writes the price with a "<" prefix when the party's gold covers it and
 * "GR<" otherwise.
 */
using UnityEngine;

public abstract class ShopSlot : MonoBehaviour
{
    [SerializeField] private tk2dTextMesh _priceLabel;

    private void Start() {
        DragMagnet magnet = GetComponentInChildren<DragMagnet>();
        if (magnet != null) {
            magnet.OnMagnetDrop = OnMagnetDrop;
        }
    }
    
    protected abstract void OnMagnetDrop(Vector2 pos, System.Action releaser);

    protected void SetPrice(uint value) {
        var party = PartyManager.Party;
        ulong  current = party.Economy.Gold;
        var notEnough = (value <= current);
        _priceLabel.SetLocalizedText((notEnough? "<" : "GR<") + value);
    }
}
