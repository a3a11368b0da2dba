/// <summary>
/// Creates boss, regular or empty pieces, or fills a whole board.
/// </summary>
public interface INewPieceFactory
{
    IPiece CreateBoss(PiecePosition pos, ILogicBoard board);
    IPiece CreatePiece(PiecePosition pos, ILogicBoard board);
    IPiece CreateEmptyPiece(PiecePosition pos, ILogicBoard board);

    void Generate(ILogicBoard board);
}
