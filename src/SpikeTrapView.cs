/*
 * Animates a SpikeTrap and plays its sounds. Start hooks the trap's raise and warning events to
 * animator changes, sounds and effects. Warn sets the Warn flag, and RaiseSpike fires the Spike
 * trigger and clears that flag.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SpikeTrapView : SlotStatusView
{

    [SerializeField]
    AudioMixerGroup _sfxGroup;

    [SerializeField]
    Animator _animator;

    [SerializeField]
    StackRandomClipFX _onRaiseSFX;

    [SerializeField]
    StackFX _onRaiseFX;

    [SerializeField]
    StackRandomClipFX _onWarningSFX;

    [SerializeField]
    StackFX _onWarningFX;
    public SpikeTrap Trap { get { return (SpikeTrap)Status.Status; } }

    public void Start()
    {
        // The raise animation is tied to the pre-tick moment with a 0.2 value; the warning
        // animation is tied to the post-tick moment with 0.
        Trap.OnRaise.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 0.2f, RaiseSpike));
        Trap.OnWarning.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, 0f, Warn));

        _onRaiseSFX.RegisterOnTrigger(Trap.OnRaise, transform, _sfxGroup);
        _onWarningSFX.RegisterOnTrigger(Trap.OnWarning, transform, _sfxGroup);

        _onRaiseFX.RegisterOnTrigger(Trap.OnRaise, transform);
        _onWarningFX.RegisterOnTrigger(Trap.OnWarning, transform);

    }

    private void RaiseSpike()
    {
        _animator.SetTrigger("Spike");
        _animator.SetBool("Warn", false);
    }

    private void Warn()
    {
        _animator.SetBool("Warn", true);
    }
}
