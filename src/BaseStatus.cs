/// <summary>
/// Typed base for piece statuses. The IPieceStatus calls cast the piece to T: Apply refuses a piece
/// of another type and Remove ignores it. By default a status accumulates and accepts every piece.
/// </summary>
public abstract class BaseStatus<T> : IPieceStatus where T : class
{
    public virtual bool CanAcumulate
    {
        get { return true; }
    }

    public virtual bool Apply(T piece)
    {
        return true;
    }

    public virtual void Remove(T piece)
    {
    }

    bool IPieceStatus.Apply(IPiece piece)
    {
        T target = piece as T;
        return target != null && Apply(target);
    }

    void IPieceStatus.Remove(IPiece piece)
    {
        T target = piece as T;
        if (target != null)
        {
            Remove(target);
        }
    }
}
