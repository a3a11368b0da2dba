using UnityEngine;

public interface IGameScenarioInstance {
    IBoardGuideLines Guide { get; }
    void IgnoreFlag(string flag, object obj);
    void RequestFlag(string flag, object obj);
    void RandomizeFlags(IChancesCollection chances);

    void ClearFlags();

    Vector3 MinOffset { get; }
    Vector3 MinSize { get; }
    Vector3 MaxOffset { get; }
    Vector3 MaxSize { get; }

    void UpdatePart(ILevelPart currentPart);
}
