using UnityEngine;

/// <summary>
/// Base for behaviours that drive another component of their own GameObject.
/// </summary>
public abstract class AttachedComponent<T> : MonoBehaviour where T : Component
{
    private T _attached;

    protected T Attached
    {
        get
        {
            if (_attached == null)
            {
                _attached = GetComponent<T>();
            }
            return _attached;
        }
    }
}
