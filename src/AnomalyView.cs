/*
 * Gives an Anomaly its sounds and explosion effect: a spawn sound in Start, then the explosion
 * effect and sound when the status's OnBlast fires.
 */
using UnityEngine;

public class AnomalyView : SlotStatusView
{

    [SerializeField]
    StackFX _explosionFX;

    [SerializeField]
    OverlapToleranceRandomClipFX _spawnSFX;

    [SerializeField]
    OverlapToleranceRandomClipFX _explosionSFX;

    Vector3 _cachedPos;

    void Start()
    {
        // SetStatus runs right after instantiation, before Unity calls Start, so Status is already
        // set when this cast runs.
        var evt = ((Anomaly)Status.Status).OnBlast;

        _explosionFX.RegisterOnTrigger(evt, Status.Position);

        _cachedPos = gameObject.transform.position;
        _spawnSFX.PlayUnrepeated(_cachedPos);

        evt.Register(OnBlast);
    }

    void OnBlast()
    {
        _explosionSFX.PlayUnrepeated(_cachedPos);
    }
}
