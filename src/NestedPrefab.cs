/*
 * Keeps one prefab instance as the only child of this object. UpdateInstance destroys all current
 * children, then instantiates the prefab at this transform and shifts every renderer's sorting
 * order so the lowest equals _minOrder. It can also swap in a different animator controller.
 */
using UnityEngine;

public class NestedPrefab : MonoBehaviour
{
    [SerializeField]
    GameObject _prefab = null;
    [SerializeField]
    RuntimeAnimatorController _changeAnimatorController = null;
    [SerializeField]
    int _minOrder = 0;

    public void Clear()
    {
        // Runs from the last child down because DestroyImmediate removes each child at once. Every
        // child is destroyed, not only earlier prefab instances.
        for (int i = transform.childCount - 1; i >= 0; --i)
            DestroyImmediate(transform.GetChild(i).gameObject);
    }

    public void CreateInstance()
    {
        if (_prefab == null) return;

        GameObject g = (GameObject)Instantiate(_prefab, transform.position, transform.rotation);
        g.transform.parent = transform;
        g.transform.localScale = Vector3.one;

        Renderer[] rs = g.GetComponentsInChildren<Renderer>(true);
        int minSortiongLayer = int.MaxValue;

        for (int i = 0; i < rs.Length; i++)
        {
            Renderer r = rs[i];
            int sortingOrder = r.sortingOrder;
            if (minSortiongLayer > sortingOrder)
                minSortiongLayer = sortingOrder;
        }

        // Example: orders 3 and 7 with _minOrder 10 give a delta of 7, so they become 10 and 14
        // and keep their relative order.
        int deltaSL = _minOrder - minSortiongLayer;

        for (int i = 0; i < rs.Length; i++)
        {
            Renderer r = rs[i];
            r.sortingOrder = r.sortingOrder + deltaSL;
        }

        if (_changeAnimatorController)
        {
            // Only the first Animator found in the instance gets the replacement controller.
            Animator obj = g.GetComponentInChildren<Animator>();
            if (obj != null)
            {
                obj.runtimeAnimatorController = _changeAnimatorController;
            }
        }
    }

    public void UpdateInstance()
    {
        Clear();
        CreateInstance();
    }
}
