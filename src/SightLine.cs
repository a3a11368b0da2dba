/*
 * Computes the board cells a piece watches in one straight line from its current position,
 * optionally limited by a range. Setting Direction, which the constructor also does, replaces the
 * cached enumerable with one of four nested direction classes. Those classes read the provider's
 * position each time they are enumerated, so the cells follow the piece without a rebuild. Cells
 * come in order of increasing distance, from the neighbour outward, stopping at the board edge or
 * the range.
 */
using System.Collections.Generic;

public class SightLine
{
  /// <summary>
  /// If Direction is none of the four handled values, this keeps its earlier value, which is null
  /// before any match.
  /// </summary>
  protected IEnumerable<PiecePosition> _positions;

  /// <summary>
  /// Shared state of the direction enumerables. Equality and hash depend only on the concrete type,
  /// so two caches of the same direction are equal whatever their provider or range.
  /// </summary>
  protected abstract class DirectionCache
  {
    private IPositionProvider _posProvider;
    private int _range;

    public DirectionCache(IPositionProvider posProvider, int range)
    {
      _posProvider = posProvider;
      _range = range;
    }

    public IPositionProvider PositionProvider
    {
      get { return _posProvider; }
    }
    
    public int Range
    {
      get { return _range; }
    }

    public override bool Equals(object obj)
    {
      return obj.GetType().Equals(GetType());
    }
     
    public override int GetHashCode()
    {
      return GetType().GetHashCode();
    }
  }

  private EDirection _direction;
  private IPositionProvider _posProvider;
  private ILogicBoard _board;
  /// <summary>
  /// Maximum steps from the piece; the three-argument constructor passes int.MaxValue, which leaves
  /// the board edge as the only limit.
  /// </summary>
  private int _range;

  public SightLine(IPositionProvider pos, ILogicBoard board, EDirection initialDirection) :
    this(pos, board, initialDirection, int.MaxValue)
  {
  }

  public SightLine(IPositionProvider pos, ILogicBoard board, EDirection initialDirection, int range)
  {
    _range = range;
    _board = board;
    _posProvider = pos;
    // Assigned last because the setter builds the cache from the fields above.
    Direction = initialDirection;
  }

  public IEnumerable<PiecePosition> Positions
  {
    get
    {
      // Builds the cache on demand if no direction has produced one yet.
      if (_positions == null)
      {
        CacheDirectionThreats();
      }

      return _positions;
    }
  }

  public EDirection Direction
  {
    get { return _direction; }
    set
    {
      _direction = value;
      CacheDirectionThreats();
    }
  }

  protected class North : DirectionCache, IEnumerable<PiecePosition>
  {
    int _rows;

    public North(IPositionProvider positionProvider, int range, int rows) : base(positionProvider, range)
    {
      _rows = rows;
    }

    IEnumerator<PiecePosition> IEnumerable<PiecePosition>.GetEnumerator()
    {
      PiecePosition pos = PositionProvider.Position;
      int initialY = pos.Y;
      // Example: at (2,3) with range 2 and 8 rows this yields (2,4) and (2,5); with no board the
      // row count is 0 and nothing is yielded.
      for (int i = initialY + 1; i < _rows && i - initialY <= Range; ++i)
      {
        yield return new PiecePosition(pos.X, i);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<PiecePosition>)this).GetEnumerator();
    }
  }

  protected class South : DirectionCache, IEnumerable<PiecePosition>
  {
    public South(IPositionProvider positionProvider, int range) : base(positionProvider, range)
    {
    }

    IEnumerator<PiecePosition> IEnumerable<PiecePosition>.GetEnumerator()
    {
      PiecePosition pos = PositionProvider.Position;
      int initialY = pos.Y;
      // Walks down toward row 0; from (2,1) it yields only (2,0).
      for (int i = initialY - 1; i >= 0 && initialY - i <= Range; --i)
      {
        yield return new PiecePosition(pos.X, i);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<PiecePosition>)this).GetEnumerator();
    }
  }

  protected class West : DirectionCache, IEnumerable<PiecePosition>
  {
    public West(IPositionProvider positionProvider, int range) : base(positionProvider, range)
    {
    }

    IEnumerator<PiecePosition> IEnumerable<PiecePosition>.GetEnumerator()
    {
      PiecePosition pos = PositionProvider.Position;
      int initialX = pos.X;
      for (int i = initialX - 1; i >= 0 && initialX - i <= Range; --i)
      {
        yield return new PiecePosition(i, pos.Y);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<PiecePosition>)this).GetEnumerator();
    }
  }

  protected class East : DirectionCache, IEnumerable<PiecePosition>
  {
    int m_columns;

    public East(IPositionProvider positionProvider, int range, int columns) : base(positionProvider, range)
    {
      m_columns = columns;
    }

    IEnumerator<PiecePosition> IEnumerable<PiecePosition>.GetEnumerator()
    {
      PiecePosition pos = PositionProvider.Position;
      int initialX = pos.X;
      // Stops before m_columns, so a piece in the last column sees nothing eastward.
      for (int i = initialX + 1; i < m_columns && i - initialX <= Range; ++i)
      {
        yield return new PiecePosition(i, pos.Y);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<PiecePosition>)this).GetEnumerator();
    }
  }

  protected void CacheDirectionThreats()
  {
    switch (_direction)
    {
    case EDirection.NORTH:
      // A missing board gives 0 rows or columns, so North and East yield no cells; South and West
      // need no board size.
      _positions = new SightLine.North(_posProvider, _range, _board != null ? _board.Rows : 0);
      break;

    case EDirection.SOUTH:
      _positions = new SightLine.South(_posProvider, _range);
      break;

    case EDirection.EAST:
      _positions = new SightLine.East(_posProvider, _range, _board != null ? _board.Columns : 0);
      break;

    case EDirection.WEST:
      _positions = new SightLine.West(_posProvider, _range);
      break;
    }
  }
}
