/*
 * Shows a viking's name in a text mesh, prefixed with '<' before localization, or empty text when
 * there is no viking.
 */
using UnityEngine;

public class VikingNameShower : VikingDataShower
{
    [SerializeField]
    private tk2dTextMesh _label = null;

    void Awake()
    {
        if (_label == null)
            _label = GetComponent<tk2dTextMesh>();
    }

    protected override void Set(IVikingData data)
    {
        _label.SetLocalizedText(data != null ? "<" + data.Name : string.Empty);
    }
}
