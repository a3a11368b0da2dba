/*
 * Puts on a viking model the hat its viking wears (a class hat for the default one).
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;

public class HatViewManager : MonoBehaviour
{
    [SerializeField]
    private HatViewCollection _hats;
    [SerializeField]
    private Transform _anchor;
    [SerializeField]
    private Renderer _head;

    private GameObject _hat;

    public void SetViking(IVikingData data)
    {
        // The previous hat is destroyed first, so null data or a missing hat leaves the model
        // bare.
        if (_hat != null)
        {
            Destroy(_hat);
            _hat = null;
        }
        if (_hats == null || data == null)
        {
            return;
        }

        GameObject source = _hats.GetHat(HatManager.MyHat(data), data.GetVikingClass());
        if (source == null)
        {
            return;
        }

        _hat = (GameObject)Instantiate(source);
        // The hat is parented to _anchor, or to this object when _anchor is unset, and its local
        // transform is reset so it sits on that parent's origin.
        _hat.transform.parent = _anchor != null ? _anchor : transform;
        _hat.transform.localPosition = Vector3.zero;
        _hat.transform.localRotation = Quaternion.identity;
        _hat.transform.localScale = Vector3.one;

        if (_head != null)
        {
            Renderer[] renderers = _hat.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingLayerID = _head.sortingLayerID;
            }
            // Every hat renderer takes the head's layer, and the orders are shifted so the lowest
            // is one above the head, drawing the whole hat over it while keeping the hat's inner
            // order.
            Algorithm.SetSortingOrderUpTo(_hat, _head.sortingOrder + 1);
        }

        NewVikingCustomization customization = _hat.AddComponent<NewVikingCustomization>();
        customization.LoadPartList();
        customization.SetColors(data.Colors);
    }
}
