using UnityEngine;

/// <summary>
/// Gives the scene's component of type T, or null when the scene has none. Nothing is created.
/// A found instance is cached until it is destroyed.
/// </summary>
public static class Singleton<T> where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
