/// <summary>
/// Stage-by-stage content of a mission: opening and ending cut scenes, the piece factory and nested
/// lists of level events. It also holds a settable stage index with its count, XP for clearing a
/// stage or everything, events raised before and after a stage change, and Reset.
/// </summary>
public interface IPlaythrough
{
    CutSceneSlide[] OpeningCutScenes { get; }
    CutSceneSlide[] EndingCutScenes { get; }

    IOldPieceFactory PieceFactory { get; }

    System.Collections.Generic.List<System.Collections.Generic.List<LevelEvent>> LevelEvents { get; }

    /// <summary>
    /// Gets or sets the stage index.
    /// </summary>
    /// <value>The stage.</value>
    int Stage { get; set; }

    /// <summary>
    /// Gets the total of stages.
    /// </summary>
    /// <value>The stage count.</value>
    int StageCount { get; }

    int StageClearXP { get; }
    int AllClearXP { get; }

    IEventRegister<int> BeforeStageChanged { get; }
    IEventRegister<int> OnStageChanged { get; }

    bool IsOnDeathLevel { get; }

    void Reset();
}
