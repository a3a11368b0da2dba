/*
 * Extends FX so that effects play through the board's view stack instead of immediately.
 * RegisterOnTrigger subscribes a delegate to a logic event. Each firing calls StackEvent, which
 * wraps a PlayFx call with _impactTime in a StackEvent and adds it to the list chosen by
 * m_playMoment. The transform overload plays at the transform's position, and the PiecePosition
 * overload plays at the board's cell position.
 */
using System;
using UnityEngine;

[Serializable]
public class StackFX : FX
{
    [SerializeField]
    private ELinkPlayMoment m_playMoment;

    [Range(-2f, 2f)]
    [SerializeField]
    private float _impactTime;

    public void StackEvent (Transform transform)
    {
        Vector3 backupPos = transform.position; //we back the position in the case of a destroyed tranform, we get an error, but no crash
        var se = new StackEvent(_impactTime, () => {
            // The effect plays when the stack runs this, not when it is queued. A destroyed
            // transform compares equal to null in Unity, so the position captured at queueing is
            // used and an error is logged.
            if (transform == null)
            {
                Debug.LogError(string.Format("Transform was null and we use old backuped position on \"{0}\" effect", this));
            }
            PlayFx(transform != null ? transform.position : backupPos);
        });
        
        var vs = Guaranteed<CBoard>.Instance.ViewStack;
        // PRE_TICK selects the pre-tick list; POS_TICK and any other value go to the post-tick
        // list.
        switch(m_playMoment)
        {
            case ELinkPlayMoment.PRE_TICK:
                vs.AddToPreTick(se);
                break;
            case ELinkPlayMoment.POS_TICK:
            default:
                vs.AddToPosTick(se);
                break;
        }
    }

    public void StackEvent (PiecePosition position)
    {
        var se = new StackEvent(_impactTime, () => {
            // The cell position is looked up when the stack runs the event, not when it is queued.
            PlayFx(Guaranteed<CBoard>.Instance.GetCellPosition(position));
        });
        
        var vs = Guaranteed<CBoard>.Instance.ViewStack;
        switch(m_playMoment)
        {
            case ELinkPlayMoment.PRE_TICK:
                vs.AddToPreTick(se);
                break;
            case ELinkPlayMoment.POS_TICK:
            default:
                vs.AddToPosTick(se);
                break;
        }
    }

    /// <summary>
    /// Because the transform is captured, every firing of the event queues a new stack event for
    /// the same target.
    /// </summary>
    private System.Action CreatePlayFXDelegate(Transform transform)
    {
        return new System.Action(() =>
        {
            StackEvent(transform);
        });
    }

    private System.Action CreatePlayFXDelegate(PiecePosition position)
    {
        return new System.Action(() =>
        {
            StackEvent(position);
        });
    }

    /// <summary>
    /// Each call adds another subscription, so registering twice plays the effect twice per firing.
    /// </summary>
    public void RegisterOnTrigger(IEventRegister reg, Transform transform)
    {
        reg.Register(CreatePlayFXDelegate(transform));
    }   

    public void RegisterOnTrigger(IEventRegister reg, PiecePosition position)
    {
        reg.Register(CreatePlayFXDelegate(position));
    }   
}
