/*
 * Base message dialog whose OK button closes it with a fade. It exposes a two-stage future: the
 * Warning hook completes the first stage with a delay, and Complete forces the future to finish.
 */
using GALLAVEL.Localization;
using UnityEngine;

public class MessageDialog : BaseDialog
{
	private TwoStageFuture _future = new TwoStageFuture();
	public IDelayedFuture Future { get { return _future; } }
	[SerializeField] private ButtonView _okButton;

	private void Awake()
	{
		if (_okButton != null)
		{
			_okButton.OnClickEvent.Register(Close);
		}
	}

	public void SetInfo(GameObject content, string title, EPopupTitleColor? titleColor, string okButton)
	{
		SetContent(content, title, titleColor);

		if (_okButton != null)
		{
			_okButton.SetLocalizedText(okButton);
		}
	}

	protected override bool Warning(float delay)
	{
		_future.CompleteWarning(delay);
		return true;
	}

	protected override void Complete()
	{
		_future.ForceComplete();
	}

	public virtual void Close()
	{
		FadeAndDestroy();
	}
}
