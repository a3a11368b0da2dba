/*
 * Plays a sound chosen from viking data when a logic event fires, timed through the board's view
 * stack. RegisterOnTrigger picks the clip set with _SFXs.GetSFX(data) and subscribes a delegate.
 * Each firing runs StackEvent, which queues a StackEvent carrying _impactTime into the pre-tick or
 * post-tick list. When the stack runs it, the sound plays at the transform's position with _delay.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class GenderStackSFX
{
    [SerializeField]
    private GenderOverlapToleranceRandomClipFX _SFXs;

    [SerializeField]
    private ELinkPlayMoment m_playMoment = ELinkPlayMoment.POS_TICK;

    [Range(0f, 2f)]
    [SerializeField]
    private float _delay;

    [Range(-2f, 2f)]
    [SerializeField]
    private float _impactTime;

    /// <summary>
    /// Only RegisterOnTrigger sets this, and each call overwrites it, so one instance registered
    /// several times plays the last chosen sound for every registration. While it is null, Play
    /// does nothing.
    /// </summary>
    private OverlapToleranceRandomClipFX _soundFX;

    private void StackEvent (Transform transform, AudioMixerGroup group)
    {
        Vector3 backupPos = transform.position; //we back the position in the case of a destroyed tranform, we get an error, but no crash
        var se = new StackEvent(_impactTime, () => {
            // Playback happens later than queueing. A destroyed Unity object compares equal to
            // null, so in that case the error is logged and the captured position is used instead.
            if (transform == null)
            {
                Debug.LogError(string.Format("Transform was null and we use old backuped position on \"{0}\"", this));
                }
            Play(transform != null ? transform.position : backupPos ,group);
        });

        var vs = Guaranteed<CBoard>.Instance.ViewStack;
        // PRE_TICK goes to the pre-tick list; POS_TICK and any other value fall through to the
        // post-tick list.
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

    public override string ToString()
    {
        return string.Format("SRCFX[ {0} [{1}] ]", m_playMoment, base.ToString());
    }

    private void Play(Vector3 pos, AudioMixerGroup group)
    {
        if (_soundFX != null)
        {
            _soundFX.PlayUnrepeated(pos, group, _delay);
        }
    }

    /// <summary>
    /// The delegate captures the transform and group, so the position is read each time the event
    /// fires, not at registration.
    /// </summary>
    private System.Action CreatePlayFXDelegate(Transform transform, AudioMixerGroup group)
    {
        return new System.Action(() =>
        {
            StackEvent(transform, group);
        });
    }

    public void RegisterOnTrigger(IEventRegister reg,
        Transform transform,
        AudioMixerGroup group,
    IVikingData data)
    {
        _soundFX = _SFXs.GetSFX(data);
        reg.Register(CreatePlayFXDelegate(transform, group));
    }
}
