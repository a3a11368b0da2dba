/*
 * Extension methods for a GameObject. One puts every renderer below it, inactive ones included, on
 * a named sorting layer. The other shifts their sorting orders through
 * Algorithm.SetSortingOrderUpTo.
 */
using UnityEngine;

namespace GALLAVEL.Utils.Unity
{
    public static class GameObjectExtentions
    {
        public static void SetLayer(this GameObject go, string sortingLayerName)
        {
            int id = SortingLayer.NameToID(sortingLayerName);
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingLayerID = id;
            }
        }

        public static void SetSortingOrderUpTo(this GameObject go, int minOrder)
        {
            Algorithm.SetSortingOrderUpTo(go, minOrder);
        }
    }
}
