using UnityEngine;

/// <summary>
/// A dialog button. Like K10Button, it turns NGUI's click message into OnClickEvent while enabled,
/// so disabling the component blocks the button.
/// </summary>
public class ButtonView : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _label;

    private CEventSlot _onClick = new CEventSlot();

    public IEventRegister OnClickEvent
    {
        get { return _onClick; }
    }

    /// <summary>
    /// A null code keeps the label's current text.
    /// </summary>
    public void SetLocalizedText(string textCode)
    {
        if (_label == null)
        {
            _label = GetComponentInChildren<tk2dTextMesh>(true);
        }
        if (_label != null && textCode != null)
        {
            _label.SetLocalizedText(textCode);
        }
    }

    void OnClick()
    {
        if (enabled && gameObject.activeInHierarchy)
        {
            _onClick.Trigger();
        }
    }
}
