/// <summary>
/// An indexed list of dialog lines spoken by one actor.
/// </summary>
public interface IDialogSequence {
    int Count { get; }
    IDialogLine this[int id] { get; }
    IDialogActor Actor { get; }
}
