// Stand-in for NGUI's UIPlaySound: only its Trigger enum; it plays nothing.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }
}
