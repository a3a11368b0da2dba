/*
 * Factory that fills a board from a level layout. On the first CreatePiece call it draws a type
 * for every slot, column by column and row by row, from that slot's weighted balance. Once a type
 * has been drawn as many times as the layout's cap allows, it is blacklisted for the remaining
 * slots. Later calls read the stored type and build it through the base factory's VIP-aware path.
 */
using System.Collections.Generic;

public class NewPieceFactory : BasePieceFactory
{
    private Dictionary<PiecePosition, PieceUtils.EType> _generation;
    private ILevelLayout _layout;

    public NewPieceFactory(ILevelLayout layout)
    {
        _layout = layout;
    }

    public override IPiece CreatePiece(PiecePosition pos, ILogicBoard board)
    {
        if (_generation == null)
        {
            // Lazy generation: the whole board is drawn on first use, using the board passed to
            // that call for its size.
            Generate(board);
        }

        // pos must lie within the columns and rows generated, or the dictionary lookup throws.
        return CreatePiece(_generation[pos], pos, board);
    }

    public override int Stage
    {
        get { return 0; }
        set { }
    }

    /// <summary>
    /// Declared with new, so a call through a BasePieceFactory reference runs the base's empty
    /// Generate instead.
    /// </summary>
    public new virtual void Generate(ILogicBoard board)
    {
        _generation = new Dictionary<PiecePosition, PieceUtils.EType>();
        Dictionary<PieceUtils.EType, int> countDictionary = new Dictionary<PieceUtils.EType, int>();
        HashSet<PieceUtils.EType> blackList = new HashSet<PieceUtils.EType>();

        for (int col = 0; col < board.Columns; col++)
        {
            for (int row = 0; row < board.Rows; row++)
            {
                var pos = new PiecePosition(col, row);
                ISlotBalance slot = _layout.Balance(pos);
                PieceUtils.EType type = slot.Random(blackList);

                if (countDictionary.ContainsKey(type))
                {
                    countDictionary[type]++;
                }
                else
                {
                    countDictionary[type] = 1;
                }

                // With a cap of 2, the second draw of a type blacklists it, and later slots pick
                // from the remaining types.
                if (countDictionary[type] >= _layout.Cap(type))
                {
                    blackList.Add(type);
                }

                _generation[pos] = type;
            }
        }
    }
}
