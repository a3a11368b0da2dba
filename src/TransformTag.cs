/*
 * Names a transform of the current screen by a tag, so code without a reference to it can find it
 * while it is enabled; the last one enabled with a tag wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformTag : MonoBehaviour
{
    public enum ETransformTag
    {
        NONE,
        GOLD_COLLECTION,
        FUEL_COLLECTION,
        BACKPACK
    }

    private static Dictionary<ETransformTag, TransformTag> s_tagged = new Dictionary<ETransformTag, TransformTag>();

    [SerializeField]
    private ETransformTag _tag;

    public static Transform GetTransformTagged(ETransformTag tag)
    {
        TransformTag tagged;
        if (s_tagged.TryGetValue(tag, out tagged) && tagged != null)
        {
            return tagged.transform;
        }
        return null;
    }

    private void OnEnable()
    {
        s_tagged[_tag] = this;
    }

    private void OnDisable()
    {
        TransformTag tagged;
        if (s_tagged.TryGetValue(_tag, out tagged) && tagged == this)
        {
            s_tagged.Remove(_tag);
        }
    }
}
