/*
 * Draw-order extensions on game objects: SetLayer moves every renderer below the object to a
 * sorting layer by name, and SetSortingOrderUpTo shifts their sorting orders to start from a
 * given one (see Algorithm.SetSortingOrderUpTo).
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
