/*
 * Defines arrow traps that fire when they die. The death handler walks the directional sight line
 * outward. It queues a hit command on each occupied cell until the hit cap or the range runs out,
 * then reports the trap's XP. Subclasses supply hit power and XP and may lower the hit count and
 * range from their int.MaxValue defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LogicArrowTrapPiece : LogicDirectionalTrapPiece
{
  protected LogicArrowTrapPiece(PiecePosition pos, ILogicBoard board, EDirection direction) : base(pos, board, direction)
  {
    // Registered after the base constructor has added its own death handler.
    Life.OnDeath.Register(NotifyDeath);
  }

  public IEventRegister OnDeath { get { return Life.OnDeath; } }

  // private methods
  private void NotifyDeath()
  {
    FireProjectile();
    XpAcumulator.NotifyTrapDeath(XP);
  }

  protected abstract int ProjectileHitPower { get; }

  protected virtual int ProjectileMaxHits { get { return int.MaxValue; } }

  protected virtual int ProjectileRange { get { return int.MaxValue; } }

  protected abstract uint XP { get; }

  /// <summary>
  /// Manhattan distance: from (2,3) to (2,7) it is 0 + 4 = 4.
  /// </summary>
  private int DistanceCalculator(PiecePosition p1, PiecePosition p2)
  {
    return Mathf.Abs(p1.X - p2.X) + Mathf.Abs(p1.Y - p2.Y);
  }

  private void FireProjectile()
  {
    int maxHits = ProjectileMaxHits;
    IEnumerable<PiecePosition> enemyPositions = Sight.Positions;

    foreach (PiecePosition stackPosition in enemyPositions)
    {
      // Sight positions run outward from the trap, so the first cell beyond range ends the walk.
      if (DistanceCalculator(stackPosition, Position) <= ProjectileRange)
      {
        // Empty cells are passed over and do not use up a hit.
        if (Board.GetPiece(stackPosition).IsEmpty == false)
        {
          // Damage is the subclass power plus the global trap bonus plus every stacked damage
          // bonus, so one +2 status on a power-3 trap gives 5 plus the global bonus.
          Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, stackPosition, HitInfo.DefaultMonsterHit(ProjectileHitPower + Constants.K_CURRENT_TRAP_HIT_POWER_BONUS + DamageBonus.Sum), -1));
          maxHits -= 1;

          if (maxHits <= 0)
          {
            break;
          }
        }
      }
      else
      {
        break;
      }
    }
  }
}
