/*
 * Reusable confirm/cancel pop-up built on BaseDialog. Either button stores the choice in _result
 * and starts FadeAndDestroy. The base class's staged close then calls Warning and Complete, which
 * pass that result to the event slots and to a TwoStageFutureWithPermission. That future's
 * permission callback can make Warning return false.
 */
using UnityEngine;

public class ConfirmationDialog : BaseDialog
{
    private bool _result = false;

    public IEventRegister<bool> OnClose
    {
        get
        {
            return _onClose;
        }
    }

    public IEventRegister<float, bool> OnCloseWarning
    {
        get
        {
            return _onCloseWarning;
        }
    }

    /// <summary>
    /// Future and FutureWithPermission both return this one object, so callers see the same stages
    /// whichever view they take.
    /// </summary>
    private TwoStageFutureWithPermission<bool> _future = new TwoStageFutureWithPermission<bool>();

    public IDelayedFuture<bool> Future
    {
        get
        {
            return _future;
        }
    }

    public TwoStageFutureWithPermission<bool> FutureWithPermission
    {
        get
        {
            return _future;
        }
    }

    [SerializeField]
    private ButtonView _confirmationText;

    [SerializeField]
    private ButtonView _cancelText;

    private CEventSlot<bool> _onClose = new CEventSlot<bool>();

    private CEventSlot<float, bool> _onCloseWarning = new CEventSlot<float, bool>();

	// Use this for initialization
    void Awake () 
    {
	    if( _confirmationText != null)
        {
            _confirmationText.OnClickEvent.Register(Confirm);
        }

        if( _cancelText != null)
        {
            _cancelText.OnClickEvent.Register(Cancel);
        }
	}

    public void SetInfo(GameObject content, string title, EPopupTitleColor? titleColor, string confirmation, bool canConfirm, string cancel, OverlapToleranceRandomClipFX confirmOverrideSoung = null)
    {
        SetContent(content, title, titleColor);
        // canConfirm only toggles the confirm ButtonView component; its text is still set.
        _confirmationText.enabled = canConfirm;
        _confirmationText.SetLocalizedText(confirmation);
        _cancelText.SetLocalizedText(cancel);

        // A sound override replaces the clip only on child sound components triggered on click,
        // and leaves sounds on other triggers alone.
        if( confirmOverrideSoung != null)
        {
            UIPlaySoundGALLAVEL[] buttonSounds = _confirmationText.GetComponentsInChildren<UIPlaySoundGALLAVEL>();
            for(int i = 0; i < buttonSounds.Length; i++)
            {
                if( buttonSounds[i].trigger == UIPlaySound.Trigger.OnClick)
                {
                    buttonSounds[i]._sound = confirmOverrideSoung;
                }
            }
        }
    }

    /// <summary>
    /// Listeners and the future hear the warning first. The return value says whether the
    /// OnWarningCanClose callback accepts _result, and is true when no callback is set.
    /// </summary>
    protected override bool Warning(float delay)
    {
        _onCloseWarning.Trigger(delay, _result);
        _future.CompleteWarning(_result, delay);
        return _future.CanClose(_result);
    }

    protected override void Complete()
    {
        _onClose.Trigger(_result);
        _future.ForceComplete(_result);
    }

    public void Confirm ()
    {
        // The close stages report whatever _result holds, so it is set before FadeAndDestroy
        // starts.
        _result = true;

        this.FadeAndDestroy();
    }

    public void Cancel ()
    {
        _result = false;

        this.FadeAndDestroy();
    }
}
