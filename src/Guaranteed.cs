using UnityEngine;

/// <summary>
/// The scene's component of type T, created on a new GameObject when none exists.
/// </summary>
public static class Guaranteed<T> where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
