/*
 * Binds general viking effects once the view has its logic piece: TryStart yields one frame at a
 * time until SpecificLogicPiece is set, then starts each non-null entry with this transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VikingViewFx : BasePieceViewFx
{
  [SerializeField]
  private List<VikingFxInstance> _fxs;

  protected override IEnumerator TryStart()
  {
    CVikingPieceView pieceView = GetComponent<CVikingPieceView>();
    LogicVikingPiece piece;

    while ((piece = pieceView.SpecificLogicPiece) == null)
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
