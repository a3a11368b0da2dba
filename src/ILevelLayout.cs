/// <summary>
/// Slot balance per board position and a cap per piece type.
/// </summary>
public interface ILevelLayout {
    ISlotBalance Balance(PiecePosition position);
    int Cap(PieceUtils.EType piece);
}
