using UnityEngine;

/// <summary>
/// The scene's component of type T, or null; unlike Guaranteed, nothing is created.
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
