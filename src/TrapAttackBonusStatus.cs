/*
 * Status that raises a trap's damage: Apply pushes its bonus onto the trap's DamageBonus stack
 * keyed by this status and always reports success, and Remove takes the same entry off.
 */
using System.Collections.Generic;

public class TrapAttackBonusStatus : BaseStatus<LogicTrapPiece>
{
  private int _bonus;

  public TrapAttackBonusStatus(int bonus)
  {
    _bonus = bonus;
  }

  public override bool Apply(LogicTrapPiece piece)
  {
    piece.DamageBonus.Add(this, _bonus);
    return true;
  }

  public override void Remove(LogicTrapPiece piece)
  {
    piece.DamageBonus.Remove(this, _bonus);
  }
}
