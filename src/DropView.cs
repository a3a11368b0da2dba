/*
 * Plays sounds for a pickup without overlapping repeats. Spawn plays at the object's position.
 * Collect picks the gold, item or fuel clip set from the collection tag, passes the transform, and
 * plays nothing for any other tag.
 */
using UnityEngine;

public class DropView : MonoBehaviour
{

    [SerializeField]private OverlapToleranceRandomClipFX _onSpawn;
    [SerializeField]private OverlapToleranceRandomClipFX _onCollectGold;
    [SerializeField]private OverlapToleranceRandomClipFX _onCollectItem;
    [SerializeField]private OverlapToleranceRandomClipFX _onCollectFuel;


    public void Collect(TransformTag.ETransformTag tag)
    {
        switch(tag)
        {
            case TransformTag.ETransformTag.GOLD_COLLECTION:
                _onCollectGold.PlayUnrepeated(transform);
                break;
            case TransformTag.ETransformTag.BACKPACK:
                _onCollectItem.PlayUnrepeated(transform);
                break;
            case TransformTag.ETransformTag.FUEL_COLLECTION:
                _onCollectFuel.PlayUnrepeated(transform);
                break;
        }
    }

    public void Spawn()
    {
        _onSpawn.PlayUnrepeated(transform.position);
    }

}
