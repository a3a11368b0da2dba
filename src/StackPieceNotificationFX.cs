/*
 * Queues a piece notification through the board's view stack when a logic event fires.
 * RegisterOnTrigger subscribes a delegate. Each firing makes StackEvent add a StackEvent with
 * _impactTime to the list m_playMoment picks, and running it calls the base Play with the captured
 * PieceView.
 */
using System;
using UnityEngine;

[Serializable]
public class StackPieceNotificationFX : PieceNotificationFX
{
    [SerializeField]
    private ELinkPlayMoment m_playMoment;

    [Range(-2f, 2f)]
    [SerializeField]
    private float _impactTime;

    /// <summary>
    /// Leaves the fields at their serialized or default values.
    /// </summary>
    public StackPieceNotificationFX() {}

    /// <summary>
    /// The shorter constructors chain to the full one. For example, new
    /// StackPieceNotificationFX(code) gives POS_TICK and an impact time of 0.
    /// </summary>
    public StackPieceNotificationFX(string textCode)
        : this(textCode, ELinkPlayMoment.POS_TICK) { }

    public StackPieceNotificationFX(string textCode, ELinkPlayMoment playMoment)
        : this(textCode, playMoment, 0f) {}

    public StackPieceNotificationFX(string textCode, ELinkPlayMoment playMoment, float impactTime)
        : base(textCode)
    {
        m_playMoment = playMoment;
        _impactTime = impactTime;
    }

    private void StackEvent (PieceView piece)
    {
        var se = new StackEvent(_impactTime, () => {
            Play(piece);
        });
        
        var vs = Guaranteed<CBoard>.Instance.ViewStack;
        // PRE_TICK uses the pre-tick list; every other value uses the post-tick list.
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
    /// The captured view is passed unchanged to Play each time the event fires.
    /// </summary>
    private System.Action CreatePlayFXDelegate(PieceView pieceView)
    {
        return new System.Action(() =>
        {
            StackEvent(pieceView);
        });
    }

    public void RegisterOnTrigger(IEventRegister reg, PieceView pieceView)
    {
        reg.Register(CreatePlayFXDelegate(pieceView));
    }
}
