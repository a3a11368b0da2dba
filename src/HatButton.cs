/*
 * One hat entry in the workshop lists. SetInitialData ties it to a HatSelectionDialog, a viking
 * and a base sorting order. SetHat then fills the texts, rank tint and equipped marker, and
 * instantiates a hat model coloured for its wearer. A click goes through OpenAction, which, by the
 * dialog's mode, shows info or starts an equip, recycle or select procedure from HatManager.
 * SetInitialData should come before SetHat, because the model's sorting orders are computed from
 * _initialOrder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HatButton : MonoBehaviour  
{
    [SerializeField]
    private HatViewCollection _hats;

    [SerializeField]
    private Transform _hatParent;

    /// <summary>
    /// Uniform local scale given to the instantiated hat model.
    /// </summary>
    [SerializeField]
    private float _scale = 0.05f;
    
    [SerializeField]
    private tk2dTextMesh _rankText;
    
    [SerializeField]
    private tk2dTextMesh _nameText;
    
    [SerializeField]
    private tk2dTextMesh _descriptionText;
    
    [SerializeField]
    private tk2dTextMesh _equippedText;

    [SerializeField]
    private tk2dTextMesh _recycleValueText;

    [SerializeField]
    private List<SpriteRenderer> _rankColorMask;

    /// <summary>
    /// When true, a null hat hides the whole button; when false, the button stays visible with
    /// placeholder texts.
    /// </summary>
    [SerializeField]
    private bool _hideOnNull = true;

    /// <summary>
    /// Fallback colours for the hat model when neither wearer nor viewer colours apply.
    /// </summary>
    [SerializeField]
    private VikingColors _color;

    [SerializeField]
    private GameObject _equipped;

    private HatSelectionDialog _dialog;

    /// <summary>
    /// Base sorting order: the button's own renderers start one above it and the hat model three
    /// above it.
    /// </summary>
    private int _initialOrder = 0;

    private IVikingData _data;

    private GameObject _hat;

    private Hat _hatData;

    public Hat Data
    {
        get { return _hatData; }
    }

    /// <summary>
    /// Moves the renderer to the sorting layer at the given index in the project's layer list. The
    /// index must lie within that list or the indexing throws.
    /// </summary>
    private static void ChangeLayer(Renderer r, int layer)
    {
        int layerCount = UnityEngine.SortingLayer.layers.Length;

        r.sortingLayerID = UnityEngine.SortingLayer.layers[layer].id;
    }
    
    public void SetInitialData(HatSelectionDialog dialog, IVikingData data, int sortingOrder)
    {
        _data = data;
        _initialOrder = sortingOrder;
        _dialog = dialog;
        
        Renderer[] allRenderers = this.GetComponentsInChildren<Renderer>(true);
        // Includes inactive renderers, so hidden parts are shifted too.
        int minOrder = int.MaxValue;
        foreach (Renderer r in allRenderers)
        {
            int order = r.sortingOrder;
            if (minOrder > order)
            {
                minOrder = order;
            }
        }

        // Shifts every renderer so the lowest order becomes _initialOrder + 1 while keeping the
        // gaps between them. With sortingOrder 10 and a lowest order of -2, deltaOrder is 13, so
        // orders -2 and 0 become 11 and 13. Repeating the call with the same value changes
        // nothing, since the shift is measured from the current minimum.
        int deltaOrder = _initialOrder + 1 - minOrder;
        for (int i = 0; i < allRenderers.Length; ++i)
        {
            Renderer r = allRenderers[i];
            r.sortingOrder += deltaOrder;
        }
    }

    /// <summary>
    /// Without a dialog, or in any mode not listed, the hat's info is shown. In EQUIP mode, a hat
    /// whose Onwner equals this viking's GUID shows info, and any other hat starts an equip.
    /// </summary>
    public void OpenAction()
    {
        if (_dialog != null)
        {
            if (_dialog.Type == EHatSelection.EQUIP)
            {
                if (_hatData.Onwner == _data.GUID)
                {
                    ShowInfo();
                }

                else
                {
                    TryEquip();
                }
            }

            else if (_dialog.Type == EHatSelection.RECYCLE)
            {
                TryRecycle();
            }

            else if (_dialog.Type == EHatSelection.SELECT)
            {
                TrySelect();
            }

            else
            {
                ShowInfo();
            }
        }

        else
        {
            ShowInfo();
        }
    }

    public void ShowInfo()
    {
        var proc = HatManager.Info(_hatData, _data);
    }

    /// <summary>
    /// Hooks the procedure's warning stage; a cancel does nothing. A hat whose Onwner differs from
    /// Guid.Empty needs a second confirmation showing message before the step runs. The step runs
    /// onConfirm, refreshes the dialog list, passes the hat to TriggerSelection, and closes the
    /// dialog if closeAfterSelection is true. Both branches run the same sequence; the first is
    /// only delayed behind the extra pop-up's warning stage.
    /// </summary>
    public void PopUpProcedure(TwoStageFuture<bool> procedure, string message, Action onConfirm, bool closeAfterSelection = true)
    {
        procedure.OnCompletionWarning = (confirm, delay) => 
        {
            if (confirm)
            {
                if (_hatData.Onwner != Guid.Empty)
                {
                    var confirmation = DialogService.Confirmation(message);
                    confirmation.OnCompletionWarning = (confirm2, delay2) => 
                    {
                        if (confirm2)
                        {
                            if (onConfirm != null)
                            {
                                onConfirm();
                            }
                            if (_dialog != null)
                            {
                                _dialog.UpdateList();
                            }
                            _dialog.TriggerSelection(_hatData);
                            if (closeAfterSelection)
                            {
                                _dialog.Close();
                            }
                        }
                    };
                    
                }

                else
                {
                    if (onConfirm != null)
                    {
                        onConfirm();
                    }
                    if (_dialog != null)
                    {
                        _dialog.UpdateList();
                    }
                    _dialog.TriggerSelection(_hatData);
                    if (closeAfterSelection)
                    {
                        _dialog.Close();
                    }
                }
            }
        };
    }

    /// <summary>
    /// Maps rank to a tint, each channel written as a 0–255 value divided by 255. Rank 2 gives (68,
    /// 200, 43), about (0.27, 0.78, 0.17). Ranks 7 and above share one colour, and ranks below 1
    /// fall through to black.
    /// </summary>
    private Color GetRankColor(int rank)
    {
        switch (rank)
        {
            case 1:
                return new Color(204.0f / 255.0f, 204.0f / 255.0f, 204.0f / 255.0f);
            case 2:
                return new Color(68.0f / 255.0f, 200.0f / 255.0f, 43.0f / 255.0f);
            case 3:
                return new Color(42.0f / 255.0f, 67.0f / 255.0f, 200.0f / 255.0f);
            case 4:
                return new Color(74.0f / 255.0f, 36.0f / 255.0f, 1f);
            case 5:
                return new Color(80.0f / 255.0f, 17.0f / 255.0f, 17.0f / 255.0f);
            case 6:
                return new Color(139.0f / 255.0f, 60.0f / 255.0f, 22.0f / 255.0f);
            default:
                if (rank >= 7)
                {
                    return new Color(99.0f / 255.0f, 76.0f / 255.0f, 5.0f / 255.0f);
                }
                break;
        }

        return Color.black;
    }

    public void TrySelect()
    {
        // Selection passes no action of its own and keeps closing on.
        PopUpProcedure(HatManager.SelectDialog(_hatData, _data), "ALREADY_EQUIPED_CONTINUE_SELECTION", null);
    }

    public void TryRecycle()
    {
        // Recycle passes false, so the dialog stays open after a recycle.
        PopUpProcedure(HatManager.RecycleDialog(_hatData, _data), "ALREADY_EQUIPED_CONTINUE_RECYCLE", () => { HatManager.Recycle(_hatData); }, false);
    }

    public void TryEquip()
    {
        PopUpProcedure(HatManager.EquipDialog(_hatData, _data), "ALREADY_EQUIPED_CONTINUE_EQUIP", () => { HatManager.Set(_hatData, _data); } );
    }

    /// <summary>
    /// Resets the equipped marker and destroys the previous model first, so a reused button never
    /// keeps a stale model or marker.
    /// </summary>
    public void SetHat(Hat hat)
    {
        _hatData = hat;

        if (_equipped != null)
        {
            _equipped.SetActive(false);
        }

        if (_hat != null)
        {
            GameObject.Destroy(_hat);
        }

        // Hidden only when the hat is null and _hideOnNull is set.
        gameObject.SetActive(!_hideOnNull || hat != null);

        // A null hat gets the placeholder on every label present, and no model, rank tint or
        // equipped label.
        if (hat == null)
        {
            var nullString = "<>";
            if (_rankText != null)
            {
                _rankText.SetLocalizedText(nullString);
            }
            if (_nameText != null)
            {
                _nameText.SetLocalizedText(nullString);
            }
            if (_descriptionText != null)
            {
                _descriptionText.SetLocalizedText(nullString);
            }
            if (_recycleValueText != null)
            {
                _recycleValueText.SetLocalizedText(nullString);
            }
            if (_equippedText)
            {
                _equippedText.gameObject.SetActive(false);
            }

            return;
        }

        int id = hat.ViewID - 1;

        if (_rankText != null)
        {
            _rankText.gameObject.SetActive(hat.HasRank);
            _rankText.SetLocalizedText(hat.RankTextCode);
        }

        if (_nameText != null)
        {
            _nameText.SetLocalizedText(hat.Name);
        }

        if (_descriptionText != null)
        {
            _descriptionText.SetLocalizedText(hat.Description);
        }

        if (_recycleValueText != null)
        {
            _recycleValueText.SetLocalizedText("<" + hat.RecycleFuelValue);
        }

        // The model prefab is picked from _hats for this hat and the viewing viking's class, with
        // a null class when no viking is set.
        IVikingClass c = _data != null ? _data.GetVikingClass() : null;
        GameObject sourceHat = _hats.GetHat(hat, c);

        // Every rank mask sprite gets the same tint from GetRankColor.
        Color col = GetRankColor(hat.Rank);
        for (int i = 0; i < _rankColorMask.Count; i++)
        {
            if (_rankColorMask != null)
            {
                _rankColorMask[i].color = col;
            }
        }

        if (sourceHat != null)
        {
            _hat = (GameObject)GameObject.Instantiate(sourceHat);

            // The model goes under _hatParent, or under this button when that field is null, at
            // the local origin with uniform scale _scale.
            _hat.transform.parent = _hatParent ?? this.transform;
            _hat.transform.localScale = Vector3.one * _scale;
            _hat.transform.localPosition = Vector3.zero;

            // Model renderers move to sorting layer index 5 and are shifted so the lowest order
            // becomes _initialOrder + 3, above the button's renderers. With _initialOrder 10 and a
            // lowest model order of 0, the model starts at 13.
            Renderer[] allRenderers = _hat.GetComponentsInChildren<Renderer>(true);
            int minOrder = int.MaxValue;
            foreach (Renderer r in allRenderers)
            {
                int order = r.sortingOrder;
                if (minOrder > order)
                {
                    minOrder = order;
                }

                ChangeLayer(r, 5);
            }

            int deltaOrder = _initialOrder + 3 - minOrder;
            for (int i = 0; i < allRenderers.Length; ++i)
            {
                Renderer r = allRenderers[i];
                r.sortingOrder += deltaOrder;
            }

            // The added customization loads its part list here; colours are applied at the end.
            var customization = _hat.AddComponent<NewVikingCustomization>();
            customization.LoadPartList();

            // Colour choice: a worn hat takes the wearer's colours if that viking is in the party,
            // which also shows the equipped marker and a label with name, class and level. A
            // VIEW-type hat, shown for a viking whose current hat is also VIEW type, takes that
            // viking's colours. Otherwise col2 stays null and _color is used.
            IVikingColors col2 = null;
            if (_equippedText)
            {
                _equippedText.gameObject.SetActive(hat.Onwner != Guid.Empty);
            }
            if (hat.Onwner != Guid.Empty)
            {
                IVikingParty party = PartyManager.Party;
                IVikingData vikingData = party.GetViking(hat.Onwner);
                if (vikingData != null)
                {
                    col2 = vikingData.Colors;
                    if (_equipped != null)
                    {
                        _equipped.SetActive(true);
                    }
                    if (_equippedText)
                    {
                        _equippedText.SetLocalizedText(string.Format("EQUIPPED&<{0}>", GALLAVEL.Localization.RosettaStone.Interpret(string.Format("VIKING_NAME_CLASS_LEVEL&<{0}>&{1}&<{2}>", vikingData.Name, vikingData.GetVikingClass(), vikingData.CalculateLevel()))));
                    }
                }
                // The equipped label stays visible only when the owner was found in the current
                // party.
                if (_equippedText)
                {
                    _equippedText.gameObject.SetActive(vikingData != null);
                }
            }

            else if (_data != null && hat.Type == EHatType.VIEW)
            {
                Hat h = HatManager.MyHat(_data);

                if (h.Type == EHatType.VIEW)
                {
                    col2 = _data.Colors;
                }
            }

            customization.SetColors(col2 ?? _color);
        }
    }
}
