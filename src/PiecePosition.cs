/// <summary>
/// Grid coordinate with value equality: Equals and == compare X and Y, so two positions built
/// separately for the same cell match. GetHashCode gives equal positions the same hash, which lets
/// them serve as dictionary keys.
/// </summary>
public class PiecePosition
{
	public PiecePosition( int x, int y )
	{
		this.m_x = x;
		this.m_y = y;
	}

	public PiecePosition( PiecePosition other )
	{
		this.m_x = other.X;
		this.m_y = other.Y;
	}

	private int m_x;
	public int X
	{
		get { return this.m_x; }
		private set { this.m_x = value; }
	}

	private int m_y;
	public int Y
	{
		get { return this.m_y; }
		private set { this.m_y = value; }
	}

	public override bool Equals (object obj)
	{
		if( !( obj is PiecePosition ) ) return false;

		PiecePosition pos = ( PiecePosition )obj;
		return ( pos.X.Equals( this.X ) && pos.Y.Equals( this.Y ) );
	}

	/// <summary>
	/// Four-neighbour test: true only when exactly one axis differs, and by exactly one. Diagonal
	/// cells and the same cell return false.
	/// </summary>
	public bool IsAdjacent( PiecePosition pos )
	{
		return ( ( pos.X - this.X == 1 && pos.Y - this.Y == 0 ) ||
				 ( pos.X - this.X == -1 && pos.Y - this.Y == 0 ) ||
				 ( pos.X - this.X == 0 && pos.Y - this.Y == 1 ) ||
				 ( pos.X - this.X == 0 && pos.Y - this.Y == -1 ) );
	}

	public override int GetHashCode ()
	{
		// Sums the two coordinate hashes, so (1,2) and (2,1) share a hash; Equals still tells them
		// apart.
		return this.X.GetHashCode()+this.Y.GetHashCode();
	}

	public override string ToString()
	{
		return string.Format( "[{0},{1}]", X, Y );
	}
	
	public static PiecePosition Zero
	{
		get
		{
			return new PiecePosition( 0, 0 );
		}
	}

	/// <summary>
	/// Sentinel far outside any real board. Each read builds a fresh instance, so compare it with
	/// == or Equals, not by reference.
	/// </summary>
	public static PiecePosition Null
	{
		get
		{
			return new PiecePosition( int.MinValue, int.MinValue );
		}
	}

	public static bool operator !=( PiecePosition pos1, PiecePosition pos2 )
	{
		return !( pos1 == pos2 );
	}

	public static bool operator ==( PiecePosition pos1, PiecePosition pos2 )
	{
		bool nilPos1 = object.ReferenceEquals( null, pos1 );
		bool nilPos2 = object.ReferenceEquals( null, pos2 );
		
		if( nilPos1 || nilPos1 )
		{
			return nilPos1 && nilPos2;
		}
		
		return pos1.Equals( pos2 );
	}
}
