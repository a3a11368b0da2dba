/*
 * Binds shooter effects once the view has its logic piece: TryStart yields one frame at a time
 * until LogicViking is set, then starts each non-null entry with this transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShooterViewFx : BasePieceViewFx
{
  [SerializeField]
  private List<ShooterFxInstance> _fxs;

  protected override IEnumerator TryStart()
  {
    CVikingShooterPiece pieceView = GetComponent<CVikingShooterPiece>();
    CLogicVikingShooterPiece piece;

    while ((piece = pieceView.LogicViking) == null)
    {
      yield return null;
    }

    for (int i = 0; i < _fxs.Count; ++i)
    {
      if (_fxs[i] != null)
      {
        _fxs[i].Start(piece, transform);
      }
    }
  }
}
