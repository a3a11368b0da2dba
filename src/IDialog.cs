/// <summary>
/// A dialog that can absorb further lines from an actor, be shown and be skipped.
/// </summary>
public interface IDialog {
	bool IsValid { get; }
    bool TryCombine(IDialogActor actor, IDialogLine newDialog);
    void Show();
    bool Skip();
}
