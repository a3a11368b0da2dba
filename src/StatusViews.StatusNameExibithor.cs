/*
 * Shows a status's ToString text, after a leading '<', in a text mesh. If none is assigned in the
 * inspector, it uses the first one found among its children.
 */
using UnityEngine;

public class StatusNameExibithor : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _text;

    private tk2dTextMesh Text
    {
        get
        {
            if(_text == null)
            {
                _text = GetComponentInChildren<tk2dTextMesh>();
            }
            return _text;
        }
    }

    private ISlotStatus _status;
    public void SetStatus(ISlotStatus status)
    {
        _status = status;
        Text.SetLocalizedText("<" + status.ToString());
    }
}
