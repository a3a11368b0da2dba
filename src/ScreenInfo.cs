/*
 * One splash screen of the SplashScreenController.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable, so its public fields can be edited in the inspector as part of the component that
/// holds it.
/// </summary>
[Serializable]
public class ScreenInfo
{
    public GameObject m_prefab;
    public float m_fadeInTime = 0.5f;
    public float m_OnScreenTime = 2f;
    public float m_fadeOutTime = 0.5f;
    public Color _inColor = Color.black;
    public Color _backgroundColor = Color.black;
    public Color _outColor = Color.black;
    public int _backgroundId;
}
