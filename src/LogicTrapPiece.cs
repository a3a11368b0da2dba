/// <summary>
/// Base for trap pieces: it marks them as traps, a flag subclasses cannot change, and holds a stack
/// of integer damage bonuses that statuses add to and remove from.
/// </summary>
public abstract class LogicTrapPiece : LogicPiece
{
  private IntValueStack _damageBonus = new IntValueStack();

  protected LogicTrapPiece(PiecePosition pos, ILogicBoard board) : base(pos, board)
  {
  }

  public IValueStack<int> DamageBonus
  {
    get
    {
      return _damageBonus;
    }
  }

  public sealed override bool IsTrap
  {
    get
    {
      return true;
    }
  }
}
