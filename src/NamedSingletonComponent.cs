using UnityEngine;

/// <summary>
/// The component T of the scene's GameObject with the given name, cached until it is destroyed.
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
