/*
 * Holds static helpers for loading resources, building text, raycasting for components, changing
 * renderer sorting and parenting transforms. Sprites loaded by path are kept in a static
 * dictionary and reused by later calls. The other helpers keep no state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Utils
{
    public const string LifeSymbol = "♥";
    public const string ManaSymbol = "♦";
    public const string AttackSymbol = "♠";

    private static Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

    public static T InstantiateFromResources<T>(string path, Vector3 position, Quaternion rotation) where T : Object
    {
        // A path that loads nothing gives null, and Object.Instantiate throws on a null original.
        return Object.Instantiate(Resources.Load<T>(path), position, rotation);
    }

    public static Sprite LoadUniqueSpriteFromResourses(string path)
    {
        Sprite sprite;
        // A cached entry that compares equal to null, such as a destroyed sprite, is loaded again;
        // a path that loads nothing stores null and is retried on every call.
        if (!s_sprites.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(path);
            s_sprites[path] = sprite;
        }
        return sprite;
    }

    public static string Repeat(string text, int count)
    {
        StringBuilder builder = new StringBuilder();
        // A count of zero or less gives an empty string, and Repeat("ab", 3) gives "ababab".
        for (int i = 0; i < count; i++)
        {
            builder.Append(text);
        }
        return builder.ToString();
    }

    public static T GetHitPiece<T>(Camera camera, Vector3 screenPoint) where T : Component
    {
        if (camera == null)
        {
            return null;
        }
        RaycastHit hit;
        // Only the nearest collider hit is examined; if neither it nor a parent carries T, the
        // result is null even when a farther collider would match.
        if (Physics.Raycast(camera.ScreenPointToRay(screenPoint), out hit))
        {
            return hit.collider.GetComponentInParent<T>();
        }
        return null;
    }

    public static void ChangeSortLayers(this GameObject go, ESortLayers layer)
    {
        // The enum value's name is used as the sorting layer name.
        int id = SortingLayer.NameToID(layer.ToString());
        // Passing true includes inactive children.
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerID = id;
        }
    }

    public static void AddSortingOrder(this GameObject go, int offset)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            // Each renderer is shifted from its own order, so 3 with offset 2 becomes 5, and the
            // children keep their order relative to each other.
            renderers[i].sortingOrder += offset;
        }
    }

    public static void FullParent(Transform child, Transform parent)
    {
        // Setting parent keeps the world position, so the local values are reset afterwards to
        // snap the child onto the parent.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    public static string Serialize(IEnumerable items)
    {
        if (items == null)
        {
            // Null gives the text null while an empty collection gives "{  }"; the items 1 and
            // null give "{ 1, null }".
            return "null";
        }
        List<string> texts = new List<string>();
        foreach (object item in items)
        {
            texts.Add(item != null ? item.ToString() : "null");
        }
        return "{ " + string.Join(", ", texts.ToArray()) + " }";
    }
}
