// Stand-in for NGUI's UIButtonMessage: on its trigger event, sends functionName to the target (or to its own object).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// Only three triggers here; NGUI's UIButtonMessage also sends on hover, mouse-out and double
    /// click.
    /// </summary>
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Send();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        if (includeChildren)
        {
            foreach (Transform child in receiver.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
