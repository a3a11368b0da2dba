using UnityEngine;

/// <summary>
/// Gives the component T of the scene's GameObject with the given name, or null when there is no
/// such object. The component is cached until it is destroyed.
/// </summary>
public class NamedSingletonComponent<T> where T : Component
{
    private string _name;
    private T _instance;

    public NamedSingletonComponent(string name)
    {
        _name = name;
    }

    public T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find(_name);
                if (go != null)
                {
                    _instance = go.GetComponent<T>();
                }
            }
            return _instance;
        }
    }
}
