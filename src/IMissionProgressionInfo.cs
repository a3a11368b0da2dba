/// <summary>
/// Per-mission progress queries by stage and shortcut, plus debug reset and finish.
/// </summary>
public interface IMissionProgressionInfo
{
    string CodeName { get; }

    bool IsStageCleared(int stage);
    bool IsStageReached(int stage);
    bool IsShortcutOpen(int shortcutId);
    void DebugReset();
    void DebugFinish();
}
