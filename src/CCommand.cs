/// <summary>
/// Base for board commands: it keeps a source piece, a target cell and the board, and subclasses
/// supply Activate. Target is not stored; each read looks up whatever piece currently sits at the
/// target position on the board.
/// </summary>
public abstract class CCommand
{
	public const int EVER_UNIQUE = -1;
	
	private bool m_vikingMove;
	protected IPiece m_source;
	protected PiecePosition m_targetPos;
	
	public abstract void Activate();
	
	/// <summary>
	/// Chains to the full constructor, passing EVER_UNIQUE as the unique factor.
	/// </summary>
	public CCommand( IPiece source, PiecePosition targetPosition, CLogicBoard board, bool vikingMove )
		: this( source, targetPosition, board, CCommand.EVER_UNIQUE, vikingMove )
	{
	}
	
	public CCommand( IPiece source, PiecePosition targetPosition, CLogicBoard board, int uniqueFactor, bool vikingMove )
	{
		m_source = source;
		m_targetPos = targetPosition;
		Board = board;
		UniqueFactor = uniqueFactor;
		m_vikingMove = vikingMove;
	}
	
	public IPiece Source
	{
		get{ return m_source; }
	}
	
	public IPiece Target
	{
		get{ return Board.GetPiece( m_targetPos ); }
	}
	
	public PiecePosition TargetPosition
	{
		get{ return m_targetPos; }
	}
	
	public int UniqueFactor
	{
		get;
		private set;
	}

	protected CLogicBoard Board
	{
		get;
		private set;
	}

	public virtual bool AcumulateCombo
	{
		// True only when the target cell holds a destructible piece that is not a viking. Each
		// read of Target asks the board again, so the answer follows the board's current state.
		get{ return !Target.IsEmpty && !Target.IsViking && Target.IsDestructable; }
	}

	public virtual bool PlayerMove
	{
		get{ return m_vikingMove; }
	}

	public override string ToString()
	{
		return string.Format ("[{0}:{1}]", GetType().ToString(), AcumulateCombo );
	}
}
