using System;
using UnityEngine;

/// <summary>
/// A 2D button: OnClick is raised when NGUI reports the press released while the component is enabled.
/// </summary>
public class Button2d : MonoBehaviour
{
    public event Action OnClick;

    void OnPress(bool isPressed)
    {
        if (!isPressed && enabled && OnClick != null)
        {
            OnClick();
        }
    }
}
