/*
 * Loads a resource by path and returns a clone of it as a GameObject.
 */
using UnityEngine;

public static class CriticalUtils
{
    public static GameObject InstantiateFromResources(string path)
    {
        Object o = Resources.Load(path);
        return Object.Instantiate(o) as GameObject;
    }
}
