/*
 * Small helpers shared by the views: instancing prefabs from Resources, cached sprite loading, the
 * stat symbols the text font draws as icons, picking the piece under a screen point, moving whole
 * hierarchies to another sorting layer or order, parenting, and listing collections in debug text.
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
        return Object.Instantiate(Resources.Load<T>(path), position, rotation);
    }

    /// <summary>
    /// Loads each sprite once and hands the same one out on every later call for that path.
    /// </summary>
    public static Sprite LoadUniqueSpriteFromResourses(string path)
    {
        Sprite sprite;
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
        for (int i = 0; i < count; i++)
        {
            builder.Append(text);
        }
        return builder.ToString();
    }

    /// <summary>
    /// The T on, or above, the first collider under the screen point, or null.
    /// </summary>
    public static T GetHitPiece<T>(Camera camera, Vector3 screenPoint) where T : Component
    {
        if (camera == null)
        {
            return null;
        }
        RaycastHit hit;
        if (Physics.Raycast(camera.ScreenPointToRay(screenPoint), out hit))
        {
            return hit.collider.GetComponentInParent<T>();
        }
        return null;
    }

    public static void ChangeSortLayers(this GameObject go, ESortLayers layer)
    {
        int id = SortingLayer.NameToID(layer.ToString());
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
            renderers[i].sortingOrder += offset;
        }
    }

    /// <summary>
    /// Puts the child under the parent and lays it on the parent's own position, rotation and
    /// scale.
    /// </summary>
    public static void FullParent(Transform child, Transform parent)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// Lists the items as "{ a, b, c }", each by its ToString; null gives "null".
    /// </summary>
    public static string Serialize(IEnumerable items)
    {
        if (items == null)
        {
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
