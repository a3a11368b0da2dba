/// <summary>
/// Board dimensions from CLogicBoard's defaults; BOARD_LIMIT_X is the highest zero-based x.
/// </summary>
public static class Board
{
    public const int BOARD_SIZE_X = CLogicBoard.K_DEFAULT_WIDTH;
    public const int BOARD_SIZE_Y = CLogicBoard.K_DEFAULT_HEIGHT;
    public const int BOARD_LIMIT_X = BOARD_SIZE_X - 1;
}
