/*
 * Lays out a tavern's hireable vikings in a horizontal strip of _pageSize slots and moves one
 * MagnetInfo per viking toward its slot each frame. _first is the index of the leftmost visible
 * viking; items before or after the page are parked just beyond the strip's left or right edge and
 * marked inactive. Clicking a viking's magnet checks gold and asks for confirmation. On a
 * successful transaction it adds the viking to the party, saves, calls the removal callback, and
 * drops the list entry, map entry and magnet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TavernVikingList
{
    [SerializeField] private Vector2 _areaSize = Vector2.one;
    [SerializeField] private Vector2 _offset   = Vector2.zero;

    [SerializeField] private Animator _leftButton;
    [SerializeField] private Animator _rightButton;
    [SerializeField] private Renderer _baseRenderer;
    [SerializeField] private int      _pageSize              = 3;
    [SerializeField] private float    _magnetAcceleration    = 5;
    [SerializeField] private float    _magnetDistanceAcceleration = 15;
    [SerializeField] private OverlapToleranceRandomClipFX _buySFX;

    private Func<TavernInstance.TaverVikingData, bool> _removeViking;
    /// <summary>
    /// Keyed by viking data, so each viking's magnet is created once and reused on later frames.
    /// </summary>
    private Dictionary<TavernInstance.TaverVikingData, MagnetInfo> _dict = new Dictionary<TavernInstance.TaverVikingData, MagnetInfo>();
    private int                                                    _first;
    private List<TavernInstance.TaverVikingData>                   _vikings;

    private int Length { 
        get { return  _vikings != null ? _vikings.Count : 0; }
    }

    private int First { 
        get { return _first; }
        set { 
            // Example: 7 vikings and a page of 3 clamp First to 0..4. NextPage from 3 therefore
            // lands on 4, and the last page overlaps the previous one by two.
            int first = Mathf.Clamp (value, 0, Length - _pageSize);
            if (_first != first) {
                _first = first; 
                UpdateButtons();
            }
        }
    }

    public void Reset(List<TavernInstance.TaverVikingData> vikings, Func<TavernInstance.TaverVikingData, bool> removeViking) {
        _removeViking       = removeViking;
        _vikings        = vikings;
        _first          = 0;
        UpdateButtons();
    }

    public void Destroy() {
        _vikings = null;
        _dict.Clear();
    }

    public void NextPage()        { First += _pageSize; }
    public void PreviousPage()    { First -= _pageSize; }

    private void UpdateButtons() {
        bool can_prev = _first >  0;
        // Next is allowed while vikings remain to the right of the page; with 3 or fewer vikings
        // and a page of 3, neither button is active.
        bool can_next = _first <  Length - _pageSize;

        _leftButton .SetBool("IsActive", can_prev);
        _rightButton.SetBool("IsActive", can_next);

        // The button colliders follow the same flags, so an inactive button cannot be pressed.
        _leftButton .GetComponentInChildren<BoxCollider>().enabled = can_prev;
        _rightButton.GetComponentInChildren<BoxCollider>().enabled = can_next;
    }

    private Vector3 Origin(Transform transform) {
        var rescale = transform.lossyScale;
        return transform.position + Vector3.Scale (_offset, rescale);
    }

    private Vector3 InitialPosition(Transform transform) {
        var rescale         = transform.lossyScale; 
        float projecteddww  = _areaSize.x * rescale.x;
        float hww           = projecteddww / _pageSize;

        // Returns the centre of the leftmost slot: an area width of 3, scale 1 and a page of 3
        // give a slot width of 1 and a point 1 left of Origin.
        return Origin (transform) + new Vector3((hww - projecteddww) / 2, 0, 0);
    }

    private Vector3 ListPositionFunction(int id, Transform transform) {
        Vector3 init        = InitialPosition(transform);
        Vector3 origin      = Origin(transform);
        var     scale       = transform.lossyScale;
        float   ww          = _areaSize.x * scale.x / _pageSize;
        int     page_id     = id - _first;

        // Off-page items go half a slot beyond the outer slots. With the numbers above, slots sit
        // at -1, 0 and 1 from Origin, and parked items sit at -1.5 and 1.5, the strip's edges.
        if (page_id < 0) {
            return init + new Vector3(- 0.5f * ww, 0, 0);
        } else if (page_id >= _pageSize) {
            return init + new Vector3((_pageSize - 0.5f) * ww, 0, 0);
        }

        return init + new Vector3(page_id * ww, 0, 0);
    }

    private float ListScale(int id) {
        return 1;
    }

    private bool ListActivity(int id) {
        return id >= _first && id < _first + _pageSize;
    }

    public void Update(Transform transform) {
        if (_vikings == null) {
            return;
        }
        for (int i = 0; i < _vikings.Count; ++i) {
            TavernInstance.TaverVikingData info = _vikings[i];
            MagnetInfo magnet;

            Vector3 position    = ListPositionFunction(i, transform);
            Vector3 scale       = Vector3.one * ListScale(i);
            bool    active      = ListActivity(i);

            // A new magnet starts at its target position and is first moved on the next frame.
            if (!_dict.TryGetValue(info, out magnet)) {
                IVikingData data = info.CreateData();
                // The base renderer's sorting order is passed on when a renderer is set; otherwise
                // null is passed.
                magnet = new MagnetInfo(transform, position, scale, active, data, "TavernViking", _baseRenderer != null ? new Nullable<int>(_baseRenderer.sortingOrder) : null);

                Action onClick = delegate {
                    IEconomyTransaction transaction = CStore.Evaluate(PartyManager.Party, data);
                    var                 party       = PartyManager.Party;
                    // With too little gold no dialog opens; the message carries the shortfall
                    // instead, such as 20 for a price of 120 against 100 gold.
                    if (party.Economy.Gold >= transaction.GoldPrice) {
                        var future = DialogService.Confirmation("BuyVikingDialog&<" + data.Name + "&<" + transaction.GoldPrice,"HireVikingTitle", null, "YesConfirmation", true, "NoConfirmation", null, _buySFX);
                        future.OnCompletionWarning = (bool buy, float delay)  => {
                            if (buy) {
                                ITransactionResult result = party.Economy.Make(transaction);
                                if (result.Successful) {
                                    // Add the viking
                                    PartyManager.Party.AddVikingToPool (data);
                                    PartyManager.RequestSave();

                                    if(_removeViking != null) {
                                        // The callback comes from Reset, where TavernPopUp passes
                                        // tavern.RemoveViking; it is skipped when null.
                                        _removeViking(info);
                                    }

                                    // Remove the viking
                                    _vikings.Remove(info);
                                    _dict   .Remove(info);

                                    // Destroy the magnet
                                    magnet.Destroy();
                                } else {
                                    DialogService.Message("GR<" + result.ToString());
                                }
                            }
                        };
                    } else {
                        DialogService.Message("CantHireThisViking&<" + (transaction.GoldPrice - party.Economy.Gold));
                    }
                };
                magnet.OnClicked.Register(onClick);
                _dict.Add(info, magnet);
            } else {
                // Existing magnets receive their target position, scale, visibility and the two
                // acceleration settings every frame.
                magnet.Update(false, false, position, scale, active, _magnetAcceleration, _magnetDistanceAcceleration);
            }
        }
    }

    public void OnDrawGizmos(Transform parent) {
        Vector3 origin  = Origin(parent);
        var     rescale = parent.lossyScale;
        var     two     = _areaSize;
        two.x *= rescale.x;
        two.y *= rescale.y;

        Vector3 ww      = new Vector3(two.x / 2,          two.y / 2, 0); 
        Vector3 min     = origin - ww;
        Vector3 max     = origin + ww;
        // Each yellow rectangle spans one slot's width and the area's full height, stepping right
        // from the strip's left edge.
        float   smallww = two.x / _pageSize;
        Vector3 smallw  = new Vector3(smallww, 0, 0);
        Vector3 smallmax = origin +  new Vector3(smallww - ww.x,  ww.y, 0 );
        for (int i = 0; i < _pageSize; ++i) {
            DrawRect (min + smallw * i, smallmax + smallw * i, Color.yellow);
        }
    }

    private void DrawRect(Vector3 min, Vector3 max, Color color) {
        // Two edges start at min and two at max, each taking its z from the opposite corner.
        Debug.DrawLine(min, new Vector3(min.x, max.y, max.z), color);
        Debug.DrawLine(min, new Vector3(max.x, min.y, max.z), color);

        Debug.DrawLine(max, new Vector3(min.x, max.y, min.z), color);
        Debug.DrawLine(max, new Vector3(max.x, min.y, min.z), color);
    }
}
