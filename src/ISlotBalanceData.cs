/// <summary>
/// One slot balance entry: a piece type and its weight.
/// </summary>
public interface ISlotBalanceData
{
    PieceUtils.EType Piece { get; }
    float Weight { get; }
}
