/// <summary>
/// Asks whether a named tip applies and records it as learned.
/// </summary>
public interface IGuiTips {
    bool Tip(string name);
    void NotifyLearn(string name);
}
