// Stand-in for NGUI's UIPlaySound: keeps its clip, trigger, volume and pitch; it plays nothing.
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
    public float volume = 1f;
    public float pitch = 1f;
}
