/*
 * Binds tank effects once the view has its logic piece: TryStart waits frame by frame until
 * LogicViking is set, then starts each non-null entry with this transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankViewFx : BasePieceViewFx
{
  [SerializeField]
  private List<TankFxInstance> _fxs;

  protected override IEnumerator TryStart()
  {
    CVikingTankPiece pieceView = GetComponent<CVikingTankPiece>();
    CLogicVikingTankPiece piece;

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
