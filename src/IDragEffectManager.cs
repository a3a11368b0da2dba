/// <summary>
/// Follows a dragged board position, remembers the last one and can be cleared.
/// </summary>
public interface IDragEffectManager {
    void UpdatePosition(PiecePosition position);
    void Clear();
    PiecePosition GetLastPosition();
}
