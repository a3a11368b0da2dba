using UnityEngine;

/// <summary>
/// Gives the scene's component of type T, and makes sure there is one: when none exists, a new
/// GameObject named after T is created with that component. The instance is cached; once it is
/// destroyed, the next read finds or creates it again.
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
